/*
 * Exercises the title menu from boot to saving. Each test writes preferences or the prefs file,
 * loads "_Setup" or boots a scene, and steps frames. It then reads GameManager's static settings,
 * the music AudioSource and the GUI entries the options panel draws. OpenOptions is the shared
 * step that gets the panel open before the arrow, toggle, slider, save and scaling checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	/// <summary>
	/// Reads the music source through the GameManager singleton on each access, so it reaches
	/// whichever instance the current scene holds.
	/// </summary>
	static AudioSource Music { get { return GameManager.instance.audioclip.audio; } }

	[Fact]
	public void BootLoadsTheSavedSettingsKeepsTheMusicAndGoesToTheTitle()
	{
		// Nine keys cover mode, car, environment and each option. After boot, each key is compared
		// with its GameManager static or with the music's clip, volume or playing state.
		PlayerPrefs.SetString("gameMode", "Trick");
		PlayerPrefs.SetInt("car_choice", 4);
		PlayerPrefs.SetInt("env_choice", 2);
		PlayerPrefs.SetFloat("opt_sensitivity", 1.5f);
		PlayerPrefs.SetInt("opt_def_camera", 3);
		PlayerPrefs.SetInt("opt_sound", 2);
		PlayerPrefs.SetFloat("opt_volume", 0.4f);
		PlayerPrefs.SetInt("opt_music", 3);
		PlayerPrefs.SetInt("opt_mirror", 1);
		Host.LoadScene("_Setup");
		Host.Frame();
		// One frame after loading "_Setup" the title scene is current, and the manager, music and
		// options objects are expected to exist in it.
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Equal("Trick", GameManager.gameMode);
		Assert.Equal(4, GameManager.car_choice);
		Assert.Equal(2, GameManager.env_choice);
		Assert.Equal(1.5f, GameManager.opt_sensitivity);
		Assert.Equal(3, GameManager.opt_def_camera);
		Assert.True(GameManager.opt_mirror);
		Assert.True(GameObject.Find("GameManager") && GameObject.Find("music") && GameObject.Find("options"));
		// opt_music 3 selects the clip named "track3", and opt_volume 0.4 becomes the music
		// volume. opt_sound 2 keeps the music playing, matching the sound-mode theory below.
		Assert.Equal("track3", Music.clip.name);
		Assert.Equal(0.4f, Music.volume);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void BootReadsAHandEditedValueThatDoesNotParseAsMissing()
	{
		// Lines are tab-separated name, type and value. "0,5" has a comma decimal and "two" is not
		// a number, so both read as missing and give 1 and 1, while the well-formed opt_music line
		// still loads as 3.
		File.WriteAllText(prefs, "opt_volume\tfloat\t0,5\ncar_choice\tint\ttwo\nopt_music\tint\t3\n");
		Host.LoadScene("_Setup");
		Host.Frame();
		Assert.Equal(1f, GameManager.opt_volume);
		Assert.Equal(1, GameManager.car_choice);
		Assert.Equal(3, GameManager.opt_music);
	}

	/// <summary>
	/// Per these rows, modes 2 and 3 play music and modes 1 and 3 allow effects, so 0 is silent and
	/// 3 has both.
	/// </summary>
	[Theory]
	[InlineData(0, false, false)]
	[InlineData(1, false, true)]
	[InlineData(2, true, false)]
	[InlineData(3, true, true)]
	public void SoundModeDecidesMusicAndEffects(int mode, bool music, bool sfx)
	{
		PlayerPrefs.SetInt("opt_sound", mode);
		Host.LoadScene("_Setup");
		Host.Frame();
		Assert.Equal(music, Music.isPlaying);
		Assert.Equal(sfx, GameManager.instance.can_sfx());
		Assert.Equal(sfx, GameObject.Find("title_sfx").audio.isPlaying);
		// With effects off the spinner still plays, but on a clip named "silence", so its playing
		// state is true in every row.
		Assert.Equal(sfx ? "spinner" : "silence", GameObject.Find("title_spinner").audio.clip.name);
		Assert.True(GameObject.Find("title_spinner").audio.isPlaying);
	}

	[Fact]
	public void MusicVolumeNeverGoesAboveTheChosenVolume()
	{
		Boot("_Title");
		GameManager.opt_volume = 0.5f;
		// music_volume is capped by opt_volume: 0.22 is under 0.5 and passes unchanged, while 0.65
		// is over it and becomes 0.5.
		GameManager.instance.music_volume(0.22f);
		Assert.Equal(0.22f, Music.volume);
		GameManager.instance.music_volume(0.65f);
		Assert.Equal(0.5f, Music.volume);
	}

	[Fact]
	public void ToggleSoundMutesAndUnmutesAndQuittingStopsTheMusic()
	{
		Boot("_Title");
		// The toggle lands one frame late: the frame carrying "ToggleSound" still reports volume
		// 1, and the next frame reports 0.
		Frames(1, "ToggleSound");
		Assert.Equal(1f, AudioListener.volume);
		Frames(1);
		Assert.Equal(0f, AudioListener.volume);
		Frames(1, "ToggleSound");
		Frames(1);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Music.isPlaying);
		Host.Quit();
		Assert.False(Music.isPlaying);
	}

	/// <summary>Clicks the options button and runs until the panel is open and the label back.</summary>
	static void OpenOptions()
	{
		// Sends the message a mouse release would send, then allows 60 frames for the fade and the
		// panel to finish.
		Host.Send(GameObject.Find("options"), "OnMouseUp", null);
		Frames(60);
	}

	[Fact]
	public void AMistypedCommandRunsNoFrameAndKeepsTheSceneInPlay()
	{
		Host.LoadScene("_Setup");
		Host.Frame();
		// Each of these malformed or unknown commands returns true, so the session goes on, yet
		// none advances a frame or changes the 1024-wide screen.
		int frame = Time.frameCount;
		foreach (string line in new[] { "screen abc", "screen 640", "slide 1", "slide 1 abc", "mouse options", "load nosuch", "load" })
			Assert.True(Program.Run(line));
		Assert.Equal(frame, Time.frameCount);
		Assert.Equal(1024, Screen.width);
		// The plain "1" command does advance the scene, landing on the title with the options
		// button present.
		Program.Run("1");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.True(GameObject.Find("options"));
	}

	[Fact]
	public void OptionsButtonFadesTheVersionOutOpensThePanelFromBlackAndSavesAndCloses()
	{
		Host.LoadScene("_Setup");
		Host.Frame();
		// The pointer's message comes in the title's first frame, after its behaviours start.
		Assert.True(Program.Run("mouse options OnMouseUp"));
		// The version label is still drawn in the frame the click arrives.
		Assert.True(Drawn("v2.6"));
		bool hidden = false;
		// Steps at most 100 frames until the panel flag turns on, noting whether the version label
		// vanished at some frame before then.
		for (int n = 0; n < 100 && !GameManager.opt_gameoptions; n++)
		{
			Frames(1);
			hidden |= !GameManager.opt_gameoptions && !Drawn("v2.6");
		}
		Assert.True(hidden);
		// A nearly opaque black overlay is drawn when the panel opens, and after 40 more frames
		// the fader is back to about zero.
		Assert.Contains(GUI.Entries, e => e.style == "black" && e.alpha > 0.9f);
		Frames(40);
		Assert.True(Drawn("v2.6") && Drawn("SAVE & CLOSE"));
		Assert.Equal(0, GameManager.fader, 2);
		// Setting pausing first lets the test check that closing the panel clears it.
		GameManager.pausing = true;
		Click("SAVE & CLOSE");
		Frames(10);
		// The panel still counts as open 10 frames after the click, and 50 frames later it is
		// closed, unpaused and unfaded.
		Assert.True(GameManager.opt_gameoptions);
		Frames(50);
		Assert.False(GameManager.opt_gameoptions || GameManager.pausing || Drawn("SAVE & CLOSE"));
		Assert.Equal(0f, GameManager.fader);
	}

	[Fact]
	public void ArrowsWrapAroundAndSaveAtOnce()
	{
		// These are the top values of their ranges, plus camera 7, which is out of range and is
		// read back as 1.
		PlayerPrefs.SetInt("opt_sound", 3);
		PlayerPrefs.SetInt("opt_music", 4);
		PlayerPrefs.SetInt("opt_def_camera", 7);
		Boot("_Title");
		OpenOptions();
		Assert.Equal(1, GameManager.opt_def_camera);
		// Arrow row 1 is sound: right from 3 wraps to 0 and stops the music, and left from 0 wraps
		// back to 3.
		Click("Right_Arrow", 1);
		Assert.Equal(0, GameManager.opt_sound);
		Assert.False(Music.isPlaying);
		Click("Left_Arrow", 1);
		Assert.Equal(3, GameManager.opt_sound);
		Assert.True(Music.isPlaying);
		// Row 2 is music: right from 4 wraps to 1 and switches to "track1", then left wraps back
		// to 4. Row 3 is the camera, which wraps the same way over 1 to 4.
		Click("Right_Arrow", 2);
		Assert.Equal(1, GameManager.opt_music);
		Assert.Equal("track1", Music.clip.name);
		Click("Left_Arrow", 2);
		Assert.Equal(4, GameManager.opt_music);
		Click("Left_Arrow", 3);
		Assert.Equal(4, GameManager.opt_def_camera);
		Click("Right_Arrow", 3);
		Assert.Equal(1, GameManager.opt_def_camera);
		Click("Left_Arrow", 3);
		// Each arrow press is written to PlayerPrefs at once, with no save click.
		Assert.Equal(4, PlayerPrefs.GetInt("opt_def_camera"));
		Assert.Equal(3, PlayerPrefs.GetInt("opt_sound"));
		Assert.Equal(4, PlayerPrefs.GetInt("opt_music"));
	}

	[Fact]
	public void TogglesShowOnlyWhenTheirParentIsOnAndVolumeAppliesLive()
	{
		Boot("_Title");
		OpenOptions();
		Assert.True(Drawn("No Environment Shadows"));
		Assert.False(Drawn("Environment Casts Shadows") || Drawn("Scaling Motionblur (CPU Expensive)"));
		Assert.True(Drawn("Bonus Lights (Slower Performance)"));
		// Each click flips a parent toggle, and one frame later the dependent labels swap. For
		// example, "Environment Casts Shadows" replaces "No Environment Shadows" after "Use Real
		// Shadows" is clicked.
		Click("Use Real Shadows");
		Click("Camera Motionblur (CPU Expensive)");
		Click("Include Bonuses");
		Frames(1);
		Assert.True(Drawn("Environment Casts Shadows") && Drawn("Scaling Motionblur (CPU Expensive)"));
		Assert.False(Drawn("Bonus Lights (Slower Performance)") || Drawn("No Environment Shadows"));
		// Slider 3 changes the music volume in the next frame but stores nothing, so opt_volume
		// has no key until the panel is saved.
		GUI.QueueSlide(3, 0.3f);
		Frames(1);
		Assert.Equal(0.3f, Music.volume);
		Assert.False(PlayerPrefs.HasKey("opt_volume"));
	}

	[Fact]
	public void SaveAndCloseWritesWhatTheNextBootReadsBack()
	{
		Boot("_Title");
		OpenOptions();
		// Slider 1 is sensitivity; the value 5 set here must be read back by the next boot.
		GUI.QueueSlide(1, 5f);
		Frames(1);
		foreach (string t in new[] { "Rear View Mirror", "FPS Counter", "Turn Off Car Engine Sound", "Use Real Shadows", "Car Visual FX" })
			Click(t);
		Click("SAVE & CLOSE");
		Frames(60);
		// After a restart, a fresh "_Setup" load reads everything from storage. The five clicks
		// flipped their toggles, so mirror, engine sound and shadows end on, while FPS and car
		// effects end off.
		Restart();
		Host.LoadScene("_Setup");
		Assert.Equal(5f, GameManager.opt_sensitivity);
		Assert.True(GameManager.opt_mirror && GameManager.opt_enginesound && GameManager.opt_realshadows);
		Assert.False(GameManager.opt_fps || GameManager.opt_carfx);
	}

	[Fact]
	public void SmallScreenScalesThePanel()
	{
		Screen.width = 640;
		Screen.height = 480;
		Boot("_Title");
		OpenOptions();
		// At 640 by 480 the save button is drawn at 0.8 scale on both axes.
		GUIEntry save = GUI.Entries.Single(e => e.text == "SAVE & CLOSE");
		Assert.Equal(0.8f, save.scaleX, 3);
		Assert.Equal(0.8f, save.scaleY, 3);
	}
}
