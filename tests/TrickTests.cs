/*
 * Checks trick scoring. Tests hold keys or float the car, step frames, and read GameManager's
 * trick counters along with the car's trails, particles, sounds and exhaust. Land puts the car at
 * y 1 with gravity and checks it is grounded, so a later Float starts a new flight.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrickTests : Game
{
	/// <summary>
	/// A new flight only counts after the car is grounded again.
	/// </summary>
	static void Land(Car car)
	{
		car.transform.position = new Vector3(0, 1, 0);
		car.rigidbody.useGravity = true;
		Frames(60);
		Assert.False(car.offGround);
	}

	static TrailRenderer Trail(Car car) { return car.wheelBR_trail.GetComponent<TrailRenderer>(); }

	[Fact]
	public void AJumpGoesIntoTheAirGrowsTheTrailsAndTheLandingBumps()
	{
		Car car = Level();
		Frames(1, "jump");
		Frames(20);
		Assert.True(car.offGround);
		// The trails lengthen in the air and shrink below 0.02 within 100 frames of landing.
		Assert.True(Trail(car).time > 0.1f);
		Frames(40);
		Assert.False(car.offGround);
		Assert.True(car.bump.audio.isPlaying);
		Frames(100);
		Assert.True(Trail(car).time < 0.02f);
	}

	[Fact]
	public void HangTimeTiersCountOnceAFlightWithTheirCuesDuckingTheMusic()
	{
		Car car = Level();
		AudioSource music = GameManager.instance.audioclip.audio;
		Float(car);
		// The first hang-time tier counts between frames 85 and 94 of the float. Its cue lowers
		// the music to 0.22, and 51 frames later the music is back at 0.65.
		Frames(85);
		Assert.Equal(0, GameManager.hangTime);
		Frames(9);
		Assert.Equal(1, GameManager.hangTime);
		Assert.Equal(0.22f, music.volume);
		Assert.Equal("hangtime", car.audio_hangtime.audio.clip.name);
		Frames(51);
		Assert.Equal(0.65f, music.volume);
		Frames(50);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { GameManager.hangTime, GameManager.hangTimeA, GameManager.hangTimeI });
		Frames(100);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { GameManager.hangTime, GameManager.hangTimeA, GameManager.hangTimeI });
		Land(car);
		Float(car);
		Frames(100);
		Assert.Equal(2, GameManager.hangTime);
	}

	[Fact]
	public void AWheelieCountsAfterAFifthOfASecondThenCoolsDownTwoSeconds()
	{
		Car car = Level();
		// Shift and up are held for at most 200 frames until a wheelie registers.
		int frames = 0;
		while (GameManager.Wheelie == 0 && frames++ < 200) Frames(1, "left shift", "up");
		Assert.Equal(1, GameManager.Wheelie);
		Frames(1, "left shift", "up");
		Assert.True(car.wheelFL.Find("Graphic").Find("CarPartiles_Wheels").particleEmitter.emit);
		// Holding for 95 more frames adds no second wheelie, and the wheel particles stop.
		Frames(95, "left shift", "up");
		Assert.Equal(1, GameManager.Wheelie);
		Assert.False(car.wheelFL.Find("Graphic").Find("CarPartiles_Wheels").particleEmitter.emit);
	}

	[Fact]
	public void ASpinOfMoreThanHalfASecondIsASuperSpin()
	{
		Car car = Level();
		Float(car);
		Frames(2);
		// A yaw of 5 rad/s scores rotation at once, but the super spin counts only after more than
		// 30 frames of it. A second super spin counts within 160 more frames of the same spin.
		car.rigidbody.angularVelocity = new Vector3(0, 5, 0);
		Frames(30);
		Assert.Equal(0, GameManager.superSpin);
		Assert.True(GameManager.rotScore > 0);
		Frames(2);
		Assert.Equal(1, GameManager.superSpin);
		Assert.True(GameObject.Find("superspinout").guiTexture.enabled && car.ss_particles.emit && car.audio_spinout.audio.isPlaying);
		Frames(60);
		Assert.False(GameObject.Find("superspinout").guiTexture.enabled);
		Frames(100);
		Assert.Equal(2, GameManager.superSpin);
	}

	[Fact]
	public void TrickModeShowsItsCountsAndFlashesEachNewTrick()
	{
		Car car = Level("Trick");
		GUIText spins = GameObject.Find("trick_superspin").guiText;
		// Counts show as count over goal, with super spins padded to two digits. Reaching 30 hang
		// times shows "Done" and the trick-master image, and both flashes end within 60 frames.
		Assert.Equal("00/20", spins.text);
		Assert.Equal("0/5", GameObject.Find("trick_hangtimeI").guiText.text);
		GameManager.superSpin = 19;
		Frames(1);
		Assert.Equal("19/20", spins.text);
		Assert.True(GameObject.Find("flash_superspin").guiTexture.enabled);
		GameManager.hangTime = 30;
		Frames(1);
		Assert.Equal("Done", GameObject.Find("trick_hangtime").guiText.text);
		Assert.True(GameObject.Find("trickmaster").guiTexture.enabled && GameObject.Find("flash_hangtime").guiTexture.enabled);
		Frames(60);
		Assert.False(GameObject.Find("flash_superspin").guiTexture.enabled || GameObject.Find("trickmaster").guiTexture.enabled);
	}

	[Fact]
	public void ExhaustFollowsTheMotorAndItsLightsOnlyWithTheOption()
	{
		Car car = Level();
		Assert.False(car.exlight_l.enabled);
		Frames(1);
		// At rest the exhaust size is 0.001. Driving sets the size to 0.16 times motorTorque and
		// the local z speed to -0.5 times motorTorque.
		Assert.Equal(0.001f, car.exhaust_l.maxSize);
		Frames(20, "up");
		Assert.Equal(car.motorTorque * 0.16f, car.exhaust_r.maxSize, 3);
		Assert.Equal(car.motorTorque * -0.5f, car.exhaust_l.localVelocity.z, 3);
		Assert.True(car.exlight_l.range > 1);
	}

	[Fact]
	public void SpeedModeScoresTheSpeedWhileInTheAir()
	{
		Car car = Level("speed");
		Frames(100, "up");
		// speedScore stays 0 on the ground and passes 50 within five airborne frames.
		Assert.Equal(0, GameManager.speedScore);
		Frames(1, "up", "jump");
		Frames(5, "up");
		Assert.True(car.offGround);
		Assert.True(GameManager.speedScore > 5 * 10);
	}
}
