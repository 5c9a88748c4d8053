/*
 * Checks level props by stepping frames or sending trigger and mouse messages. It then reads
 * transforms, renderers and textures, plus the host's log and its gizmo icon list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PropTests : Game
{
	[Fact]
	public void TheCameraLeavingTheDoorTriggerSwapsTheDoors()
	{
		Level();
		Transform front = GameObject.Find("door_front").transform, back = GameObject.Find("door_back").transform;
		Frames(250, "up");
		// After 250 frames of driving in, the front door is down at y 0, the back door is raised
		// to 3.5, and only the inside garage is shown.
		Assert.Equal(0f, front.position.y);
		Assert.Equal(3.5f, back.position.y);
		Assert.True(GameObject.Find("garage_inside").renderer.enabled);
		Assert.False(GameObject.Find("garage_outside").renderer.enabled);
		GameObject doors = GameObject.Find("Doors");
		// Only the camera leaving the trigger swaps the doors; the level's collider leaving
		// changes nothing.
		Host.Send(doors, "OnTriggerExit", GameObject.Find("Level").collider);
		Frames(30);
		Assert.Equal(0f, front.position.y);
		Host.Send(doors, "OnTriggerExit", GameObject.Find("camera_Main").collider);
		Frames(30);
		Assert.Equal(3.5f, front.position.y);
		Assert.Equal(0f, back.position.y);
		Assert.False(GameObject.Find("garage_inside").renderer.enabled);
	}

	[Fact]
	public void APinballEnteringTheReturnIsPutBackAtTheStart()
	{
		Level();
		Transform ball = GameObject.Find("Pinball").transform;
		// The ball is expected back at its start point in x and z, below y -6.2.
		Assert.Equal(-26.3213f, ball.position.x, 0.001f);
		Assert.Equal(43.32477f, ball.position.z, 0.001f);
		Assert.True(ball.position.y < -6.2f);
	}

	[Fact]
	public void SpinnersTurnAtFiftyAndSeventyFiveDegreesASecond()
	{
		Level();
		Transform key = GameObject.Find("key").transform, spinner = GameObject.Find("bonus_spinner").transform;
		float k = key.eulerAngles.z, s = spinner.eulerAngles.y;
		Frames(50);
		// Angle changes are wrapped into 0 to 360 before comparing. Over these 50 frames the key
		// gains 50 degrees and the spinner gains 75, which is one second at 50 frames a second.
		Assert.Equal(50, ((key.eulerAngles.z - k) % 360 + 360) % 360, 0.1f);
		Assert.Equal(75, ((spinner.eulerAngles.y - s) % 360 + 360) % 360, 0.1f);
	}

	[Fact]
	public void ABurstRemovesItselfOnceItsParticlesAreGone()
	{
		Level();
		Frames(1);
		// Bursts that exist at load have removed themselves after one frame.
		Assert.Null(GameObject.Find("bonus_burst"));
		Assert.Null(GameObject.Find("teleport_burst"));
		Object.Instantiate(GameObject.Find("Car").GetComponent<Car>().green_particles, Vector3.zero, Quaternion.identity);
		Frames(2);
		// A fresh burst is still present after 2 frames and has gone by 52.
		Assert.NotNull(GameObject.Find("green_particles(Clone)"));
		Frames(50);
		Assert.Null(GameObject.Find("green_particles(Clone)"));
	}

	[Theory]
	[InlineData(false, 400, true)]
	[InlineData(false, 401, false)]
	[InlineData(true, 150, true)]
	[InlineData(true, 151, false)]
	public void ABurstIsRemovedOnlyOnceItsCountHasPassedItsThreshold(bool teleport, int particles, bool stays)
	{
		Level();
		GameObject burst = new GameObject("burst");
		ParticleEmitter e = burst.AddComponent<ParticleEmitter>();
		e.oneShot = true;
		e.minEmission = particles;
		if (teleport) burst.AddComponent<bonus_particles_teleport>(); else burst.AddComponent<bonus_particles>();
		Frames(60);
		Assert.Equal(stays, (bool)burst);
	}

	[Fact]
	public void ButtonShowsItsHoverPictureExceptWhileTheOptionsShow()
	{
		Boot("_Title");
		GameObject button = GameObject.Find("options");
		Host.Send(button, "OnMouseOver", null);
		Assert.Equal("button_options_hover", button.guiTexture.texture.name);
		Host.Send(button, "OnMouseExit", null);
		Assert.Equal("button_options", button.guiTexture.texture.name);
		// Hover swaps the texture only while the options panel is closed.
		GameManager.opt_gameoptions = true;
		Host.Send(button, "OnMouseOver", null);
		Assert.Equal("button_options", button.guiTexture.texture.name);
	}

	[Fact]
	public void TheAiWheelLogsEachHitWithTheOthersNameAndTheTime()
	{
		Boot("level");
		string hit = Assert.Single(Host.Log, l => l.StartsWith("wheel hit: Level   "));
		// The prefix "wheel hit: Level   " is 19 characters, so the time starts at index 19. It is
		// parsed with the invariant culture so the decimal point reads the same on any locale.
		Assert.InRange(float.Parse(hit.Substring(19), System.Globalization.CultureInfo.InvariantCulture), 0.01f, Time.time);
	}

	[Fact]
	public void WaypointsDrawTheirEditorIcons()
	{
		Boot("level");
		Host.DrawGizmos();
		// Each waypoint draws its icon at its position, in the order listed here.
		Assert.Equal(new[] { "add.png at (0.00, 0.00, 78.00)", "Bonus100p.png at (0.00, 0.00, 12.00)", "Bonus500p.png at (0.00, 0.00, 18.00)", "Bonus5000p.png at (0.00, 0.00, 24.00)" }, Host.Icons);
	}
}
