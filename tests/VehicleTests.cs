/*
 * Boots the trike level in a given mode and drives it, testing its jump, its bubble scoring, its
 * twin wheel graphic, teleporting and reset. It also checks that the parked Zorg body rests on its
 * wheels and reports when they leave the ground.
 */
using UnityEngine;
using Xunit;

public class VehicleTests : Game
{
	static CarTrike Trike(string mode = "crazy")
	{
		// The mode is stored before boot so the level starts in it, and 200 frames let the trike
		// settle.
		PlayerPrefs.SetString("gameMode", mode);
		Boot("level-trike");
		Frames(200);
		return GameObject.Find("Trike").GetComponent<CarTrike>();
	}

	[Fact]
	public void TheTrikeDrivesJumpsByForceAndScoresAHundredABubble()
	{
		CarTrike trike = Trike("1to21");
		Frames(100, "up");
		Assert.True(trike.transform.position.z > 8 && trike.transform.position.y > 0.4f);
		Assert.Equal(trike.motorSpeed, GameManager.speedoRPM, 0.5f);
		Frames(1, "jump");
		// The jump is a force applied in the next frame: vertical speed is still under 1 in the
		// frame of the key, and between 7 and 8.5 one frame later.
		Assert.True(trike.rigidbody.velocity.y < 1);
		Frames(1);
		Assert.InRange(trike.rigidbody.velocity.y, 7, 8.5f);
		Frames(150);
		Host.Send(trike.gameObject, "OnTriggerEnter", Bubble("1"));
		// A trike bubble is worth 100, so all 21 in order give 2100.
		Assert.Equal(100, GameManager.bubbleScore);
		Assert.Equal("02", GameObject.Find("nextBubble").guiText.text);
		GameManager.Wheelie++;
		Frames(1);
		Transform twin = trike.wheelM.Find("WheelM_twin").Find("Graphic");
		Assert.True(twin.Find("CarPartiles_Wheels").particleEmitter.emit);
		// During a wheelie the twin wheel graphic sits 0.05 from the main wheel graphic and emits
		// particles.
		Assert.Equal(0.05f, Vector3.Distance(trike.wheelM.Find("Graphic").position, twin.position), 3);
		Assert.True(trike.audio_engine.audio.isPlaying);
		for (int n = 2; n <= 21; n++)
		{
			Frames(30);
			Host.Send(trike.gameObject, "OnTriggerEnter", Bubble(n.ToString()));
		}
		Assert.Equal(2100, GameManager.bubbleScore);
		Assert.Equal("--", GameObject.Find("nextBubble").guiText.text);
		GameManager.env_choice = 3;
		GameManager.teleportEnabled = true;
		GameManager.teleports = 1;
		Frames(1, "teleport");
		Frames(1);
		// With environment 3 and one teleport, the teleport leaves the trike facing about 45.4
		// degrees.
		Assert.Equal(45.42066f, trike.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void TheTrikeKeepsItsSpeedThroughTurns()
	{
		CarTrike trike = Trike();
		Frames(100, "up");
		Frames(50, "up", "left");
		Frames(50, "up", "right");
		Assert.True(trike.rigidbody.velocity.magnitude > 8);
	}

	[Fact]
	public void TheTrikeResetsOnlyOnTheGround()
	{
		CarTrike trike = Trike();
		Float(trike);
		Frames(3);
		Frames(1, "reset");
		// A reset in the air leaves the height at about 5. On the ground, a reset lifts the trike
		// by 0.65 and zeroes its roll.
		Assert.Equal(5, trike.transform.position.y, 1);
		trike.transform.position = new Vector3(0, 0.65f, 0);
		trike.rigidbody.useGravity = true;
		Frames(60);
		trike.transform.eulerAngles = new Vector3(0, 0, 30);
		float y = trike.transform.position.y;
		Frames(1, "reset");
		Assert.Equal(y + 0.65f, trike.transform.position.y, 1);
		Assert.Equal(0, trike.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void ZorgWheelsHoldTheParkedBodyAndReportWheelOff()
	{
		Level();
		GameObject zorg = GameObject.Find("Zorg");
		Frames(100);
		// Zorg rests between 0.4 and 0.8 high. Lifted to y 5 with gravity off, wheeloff turns on
		// after one frame.
		Assert.InRange(zorg.transform.position.y, 0.4f, 0.8f);
		Assert.False(WheelZorg.wheeloff);
		zorg.rigidbody.useGravity = false;
		zorg.rigidbody.velocity = Vector3.zero;
		zorg.transform.position = new Vector3(8, 5, 0);
		Frames(1);
		Assert.True(WheelZorg.wheeloff);
	}
}
