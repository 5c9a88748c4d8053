/*
 * Checks the HUD and the camera on a booted level: the camera views chosen by saved option, key or
 * joystick, the see-through camera when a level wall blocks it, motion blur and field of view, the
 * mode panels, score formatting and refresh, the fps toggle, the nitro gauge, the speedometer,
 * power-up banners, top bonus icons and the bubble arrow. Values are set straight on GameManager
 * statics or in PlayerPrefs before Level, and frames are then run so the scripts can pick them up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : Game
{
	/// <summary>
	/// The camera is looked up anew on each use, so it always comes from the current scene.
	/// </summary>
	static GameObject Cam { get { return GameObject.Find("camera_Main"); } }

	[Fact]
	public void CameraStartsInTheSavedViewAndKeysOrButtonFourChangeIt()
	{
		PlayerPrefs.SetInt("opt_def_camera", 3);
		Car car = Level();
		// Saved view 3 puts the camera at camPOV with a collider radius of 0.
		Assert.Equal(car.camPOV.position, Cam.transform.position);
		Assert.Equal(0f, Cam.GetComponent<SphereCollider>().radius);
		Frames(1, "4");
		Frames(1);
		Frames(60);
		// A press and release of 4 moves the camera onto camLOCK within 60 frames.
		Assert.True((Cam.transform.position - car.camLOCK.position).magnitude < 0.1f);
		Frames(1, "joystick button 4");
		Frames(60);
		Assert.Equal(1f, Cam.GetComponent<SphereCollider>().radius);
		Assert.Equal(10f, Cam.rigidbody.mass);
		Vector3 behind = car.transform.position - Cam.transform.position;
		// Joystick button 4 also changes the view: a chase view with radius 1, mass 10, more than
		// 3 behind the car in z and more than 1 above it.
		Assert.True(behind.z > 3 && Cam.transform.position.y > car.transform.position.y + 1);
		Frames(1, "2");
		Frames(1);
		Assert.Equal(0.5f, Cam.GetComponent<SphereCollider>().radius);
		Frames(1, "1");
		Frames(250, "up", "right");
		// After view 1 and a long right turn, the rotation damping must have risen above 0.5.
		Assert.True(Cam.GetComponent<SmoothFollow>().rotationDamping > 0.5f);
	}

	[Fact]
	public void ALevelWallBetweenCameraAndCarMakesTheCameraSeeThroughForAWhile()
	{
		Car car = Level();
		Collider cam = Cam.collider;
		GameObject wall = new GameObject("Level_wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 0.2f, 0.2f);
		// The wall sits halfway between the camera and camTARGET, so it blocks the view.
		wall.transform.position = (Cam.transform.position + GameObject.Find("camTARGET").transform.position) / 2;
		Frames(1);
		Assert.True(cam.isTrigger);
		wall.name = "crate";
		// Renamed to crate, the wall does not renew the see-through state: it lasts 90 more frames
		// and clears within 20 after that.
		Frames(90);
		Assert.True(cam.isTrigger);
		Frames(20);
		Assert.False(cam.isTrigger);
	}

	[Fact]
	public void MotionBlurScalesWithSpeedOnlyWithBothOptions()
	{
		PlayerPrefs.SetInt("opt_motionblur", 1);
		Car car = Level();
		Frames(100, "up");
		Assert.Equal(0.8f, Cam.GetComponent<MotionBlur>().blurAmount);
		GameManager.opt_motionblurscale = true;
		Frames(1, "up");
		float v = car.rigidbody.velocity.magnitude;
		// Worked example: at v = 20 the blur is clamp(0.4, 0.2, 0.7) = 0.4 and the field of view
		// is 70 + 10 = 80.
		Assert.Equal(Mathf.Clamp(v * 0.02f, 0.2f, 0.7f), Cam.GetComponent<MotionBlur>().blurAmount, 0.01f);
		Assert.Equal(70 + v * 0.5f, Camera.main.fieldOfView, 0.5f);
	}

	[Fact]
	public void HudShowsTheModesPanelRefreshesScoresEverySecondAndShowsPowerUpIcons()
	{
		Level("bonus");
		Assert.True(GameObject.Find("gui_bonus_bonuses"));
		Assert.Null(GameObject.Find("gui_speedo"));
		Assert.Null(GameObject.Find("gui_mirror"));
		GameManager.rotScore = 42;
		GameManager.num_bonuses = 7;
		GameManager.mirrorEnabled = true;
		Frames(50);
		// The score is padded to eight digits and the bonus count to two.
		Assert.Equal("00000042", GameObject.Find("rotScore").guiText.text);
		Assert.Equal("07", GameObject.Find("gui_bonus_bonuses").guiText.text);
		Assert.True(GameObject.Find("gui_mirror"));
		GameManager.pausing = true;
		GameManager.rotScore = 43;
		Frames(60);
		// While pausing, the display stays at 42 even over 60 frames; two frames after unpausing
		// it shows 43.
		Assert.Equal("00000042", GameObject.Find("rotScore").guiText.text);
		GameManager.pausing = false;
		Frames(2);
		Assert.Equal("00000043", GameObject.Find("rotScore").guiText.text);
	}

	[Fact]
	public void NegativeBubbleScoreKeepsItsSignBeforeThePadding()
	{
		Level("1to21");
		GameManager.bubbleScore = -42;
		Frames(50);
		// The minus sign comes before five padded digits.
		Assert.Equal("-00042", GameObject.Find("bubbleScore").guiText.text);
	}

	[Fact]
	public void FTogglesTheFpsDisplayAndTheNextBootReadsItBack()
	{
		Level();
		Assert.True(GameObject.Find("fps_meter").guiText.enabled);
		Frames(7);
		Frames(1, "f");
		Assert.False(GameObject.Find("fps_meter").guiText.enabled || GameObject.Find("gui_fps").guiTexture.enabled);
		Restart();
		Host.LoadScene("_Setup");
		// The same prefs path survives Restart, so booting _Setup reads the saved off value back.
		Assert.False(GameManager.opt_fps);
	}

	[Fact]
	public void NitroDrainsWhileHeldBoostsGripAndRefillsWhenReleased()
	{
		Level();
		GUITexture gauge = GameObject.Find("nitro_gauge").guiTexture;
		Frames(10, "nitro");
		// Without the power-up, holding nitro leaves the multiplier at 1.
		Assert.Equal(1f, GameManager.nitro);
		GameManager.nitroEnabled = true;
		GameManager.nitroTime = 50;
		Frames(50, "nitro");
		// Held for 50 frames, the time drops from 50 to 30, which is 0.4 per frame, with a
		// multiplier of 2.5.
		Assert.Equal(30, GameManager.nitroTime, 0.01f);
		Assert.Equal(2.5f, GameManager.nitro);
		Assert.Equal("nitro" + ((int)GameManager.nitroTime).ToString("00"), gauge.texture.name);
		Frames(50);
		// Released, it refills from 30 to 32 over 50 frames, which is 0.04 per frame.
		Assert.Equal(32, GameManager.nitroTime, 0.01f);
		Assert.Equal(1f, GameManager.nitro);
		GameManager.nitroTime = -1;
		Frames(25, "nitro");
		Assert.Equal(1f, GameManager.nitro);
		// Held below zero, there is no boost, and the time still climbs from -1 to -0.5 over 25
		// frames.
		Assert.Equal(-0.5f, GameManager.nitroTime, 0.01f);
	}

	[Fact]
	public void SpeedometerShowsTheSpeedCappedAtAHundredAndReverseAsPositive()
	{
		// The car is disabled so that only the values set below reach the speedometer.
		Level().enabled = false;
		GameObject speedo = GameObject.Find("speedo");
		foreach (float rpm in new[] { 57.8f, -30, 250 })
		{
			GameManager.speedoRPM = rpm;
			// Worked values: 57.8 shows 057 with texture speedo28, -30 shows 030 with speedo15,
			// and 250 is capped to show 100 with speedo50.
			int shown = (int)Mathf.Clamp(Mathf.Abs(rpm), 0, 100);
			Frames(2);
			Assert.Equal(shown.ToString("000"), GameObject.Find("speedo_text").guiText.text);
			Assert.Equal("speedo" + (shown / 2).ToString("00"), speedo.guiTexture.texture.name);
		}
	}

	[Fact]
	public void PowerUpBannersStartHiddenOffScreenThenSlideInAndFadeToHalf()
	{
		Level();
		// The banner starts inactive, so it is taken from Host.Objects instead of being looked up
		// with Find.
		GameObject icon = Host.Objects.First(o => o.name == "gui_nitro");
		Assert.False(icon.active);
		Assert.Equal(1.1f, icon.transform.position.x);
		Assert.Equal(0f, icon.guiTexture.color.a);
		GameManager.nitroEnabled = true;
		Frames(100);
		Assert.True(icon.active);
		Assert.InRange(icon.transform.position.x, 0.05f, 0.06f);
		// After 100 frames it has slid from x 1.1 to between 0.05 and 0.06 and faded from 0 to
		// just under half.
		Assert.InRange(icon.guiTexture.color.a, 0.45f, 0.5f);
	}

	[Theory]
	[InlineData("crazy", true, true)]
	[InlineData("crazy", false, false)]
	[InlineData("speed", true, false)]
	[InlineData("1to21", true, false)]
	public void TopBonusIconsShowOnlyWithBonusesOutsideSpeedAndBubbleModes(string mode, bool bonuses, bool shown)
	{
		GameManager.opt_gamebonus = bonuses;
		// The static and the pref are both set so that the boot sees the same choice whichever one
		// it reads.
		PlayerPrefs.SetInt("opt_gamebonus", bonuses ? 1 : 0);
		Level(mode);
		// The cast to bool is true only when an object named bon500 exists.
		Assert.Equal(shown, (bool)GameObject.Find("bon500"));
		Assert.Equal(shown ? "top_bonus" : "top_noBonus", GameObject.Find("topIcons").guiTexture.texture.name);
	}

	[Theory]
	[InlineData("1to21", true, 0.1f)]
	[InlineData("crazy", false, 1f)]
	public void BubbleArrowIsFaintInBubbleModeAndHiddenOtherwise(string mode, bool shown, float alpha)
	{
		Car car = Level(mode);
		Assert.Equal(shown, car.arrow.active);
		// In bubble mode the arrow is active at alpha 0.1; in other modes it is hidden and keeps
		// alpha 1.
		Assert.Equal(alpha, car.arrow.renderer.material.color.a);
	}
}
