/*
 * Steps through the intro, demo, high-score, instructions and title clock screens. It checks the
 * GUI entries each screen draws and the intro's countdown field. Entry returns the first entry
 * whose text matches exactly, or null when none does. The empty text picks out the fade overlay.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : Game
{
	static GUIEntry Entry(string text) { return GUI.Entries.FirstOrDefault(e => e.text == text); }

	static void Intro()
	{
		Host.LoadScene("intro");
		Host.Frame();
	}

	[Fact]
	public void IntroPlaysSkipsWaitsThenTheDemoButtonLoadsSetupAndTheShopButtonOpensItsAddress()
	{
		Intro();
		GameObject movie = GameObject.Find("intro");
		// The movie and its sound start together, and the demo button waits until the intro is
		// skipped or ends.
		Assert.True(((MovieTexture)movie.guiTexture.texture).isPlaying && movie.audio.isPlaying);
		Assert.Null(GameObject.Find("demo"));
		Frames(1, "escape");
		Assert.False(movie.audio.isPlaying);
		Assert.True(GameObject.Find("demo"));
		Frames(240);
		// After the skip, the button slot shows a disabled "Please Wait..." for a while; 15 frames
		// later the enabled demo button replaces it.
		Assert.True(Entry("Please Wait...").disabled);
		Assert.Null(Entry("Just play the Demo"));
		Frames(15);
		Assert.False(Entry("Just play the Demo").disabled);
		Click("This game rock's!  Where can I buy it?");
		// The shop button opens one address through the host and leaves the scene as it is.
		Assert.Single(Host.Opened);
		Click("Just play the Demo");
		Frames(30);
		Assert.Equal("_Title", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("mouse 0")]
	[InlineData("enter")]
	[InlineData("return")]
	public void EachSkipKeyEndsTheIntro(string key)
	{
		Intro();
		Frames(1, key);
		// countdown 1 marks the intro as ended, and each skip input sets it.
		Assert.Equal(1, GameObject.Find("intro").GetComponent<PlayIntroMovie>().countdown);
	}

	[Fact]
	public void WithoutASkipTheButtonsComeWhenTheSoundEnds()
	{
		Intro();
		Frames(150);
		// With no skip, the intro is still running after 150 frames and has ended by 210.
		Assert.Equal(0, GameObject.Find("intro").GetComponent<PlayIntroMovie>().countdown);
		Frames(60);
		Assert.Equal(1, GameObject.Find("intro").GetComponent<PlayIntroMovie>().countdown);
	}

	[Fact]
	public void OnAWindowsPlayerSkippingWaitsTwoSeconds()
	{
		// On this platform an escape about 90 frames in is ignored, while one about 100 frames in
		// ends the intro.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Intro();
		Frames(90);
		Frames(1, "escape");
		Assert.Equal(0, GameObject.Find("intro").GetComponent<PlayIntroMovie>().countdown);
		Frames(10);
		Frames(1, "escape");
		Assert.Equal(1, GameObject.Find("intro").GetComponent<PlayIntroMovie>().countdown);
	}

	[Fact]
	public void DemoFadesInThenItsButtonFadesOutToTheTitleAndTheShopButtonOpensItsAddress()
	{
		Boot("demo");
		// The empty-text entry is the fade overlay: nearly opaque at first, and gone after 30
		// frames.
		Assert.True(Entry("").alpha > 0.9f);
		Frames(30);
		Assert.Null(Entry(""));
		Click("This game rock's!  Where can I buy it?");
		Assert.Single(Host.Opened);
		Click("Just play the Demo");
		Frames(20);
		// The fade out takes between 20 and 30 frames before the "_title" scene loads.
		Assert.Equal("demo", Application.loadedLevelName);
		Frames(10);
		Assert.Equal("_title", Application.loadedLevelName);
	}

	[Fact]
	public void BackToMenuFadesInAndAClickFadesOutToTheTitle()
	{
		Boot("highscores");
		Assert.Equal("black", Entry("").style);
		Frames(30);
		// Once the fade in ends, this screen draws no GUI entries at all.
		Assert.Empty(GUI.Entries);
		Host.Send(GameObject.Find("BackToMenu"), "OnMouseUp", null);
		Frames(20);
		Assert.True(Entry("").alpha > 0.5f);
		Frames(10);
		Assert.Equal("_title", Application.loadedLevelName);
	}

	[Fact]
	public void InstructionsTabsSubTabsControlsPictureAndBackToMenu()
	{
		Boot("instructions");
		Assert.Equal("black", GUI.Entries.Last().style);
		Frames(30);
		Assert.Contains(GUI.Entries, e => e.kind == "Label" && e.text.StartsWith("Welcome to the"));
		Assert.NotNull(Entry("keyboard_controls"));
		Click("Game Modes");
		// The sub-tab caption spans two lines, so it is clicked by command with an escaped line
		// break. GUI.ClickHit confirms that a button took the click.
		Assert.True(Program.Run("click Trick\\nMaster") && GUI.ClickHit);
		Frames(1);
		Assert.NotNull(Entry("Trick Master"));
		Click("Powerups");
		// Leaving the tab and coming back keeps the chosen sub-tab.
		Click("Game Modes");
		Frames(1);
		Assert.NotNull(Entry("Trick Master"));
		Click("Show GamePad Controls");
		Frames(1);
		Assert.NotNull(Entry("gamepad_controls"));
		Click("Show Keyboard Controls");
		Frames(1);
		Assert.NotNull(Entry("keyboard_controls"));
		Click("Game Options");
		Frames(1);
		// Game Options is the toolbar's fifth tab, at index 4.
		Assert.Equal("4", GUI.Entries.First(e => e.kind == "Toolbar").value);
		Click("Back To Menu");
		Frames(30);
		Assert.Equal("_title", Application.loadedLevelName);
	}

	[Fact]
	public void InstructionsScaleOnASmallScreen()
	{
		Boot("instructions");
		Program.Run("screen 640 480");
		GUIEntry back = Entry("Back To Menu");
		Assert.Equal(0.8f, back.scaleX, 3);
		// At 640 by 480 the horizontal scale is 0.8 and the vertical scale is 0.96, so each axis
		// is scaled on its own.
		Assert.Equal(0.96f, back.scaleY, 3);
	}

	[Fact]
	public void DateAndTimeShowTheDateWithTheDecemberLineTheStartTimeAndTheLiveTime()
	{
		Boot("_Title");
		DateTime now = DateTime.Now;
		DateAndTime clock = GameObject.Find("DateAndTime").GetComponent<DateAndTime>();
		string[] labels = GUI.Entries.Where(e => e.kind == "Label" && e.text != "v2.6").Select(e => e.text).ToArray();
		Assert.Equal(3, labels.Length);
		// Besides the version there are three labels: the date, with the December line only in
		// month 12; the start time frozen at boot; and the live time, within three seconds of now.
		Assert.StartsWith(now.ToString("dd/MM/yyyy") + " ", labels[0]);
		Assert.Equal(now.Month == 12, labels[0].EndsWith("The Month of Xmas, unless you're Jewish"));
		Assert.Equal(clock.frozenTime, labels[1]);
		Assert.True(Math.Abs((DateTime.Parse(labels[2]) - now).TotalSeconds) < 3);
	}
}
