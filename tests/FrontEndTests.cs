/*
 * Runs the splash and title scenes on the host's clock and input, then asserts which scene is
 * loaded and what the title screen stores in PlayerPrefs. Title assembles the title screen's
 * objects, and ClickThrough taps past the intro and then presses start. The two title tests differ
 * only in whether CompleteLevel is set beforehand.
 */
using UnityEngine;
using Xunit;

// Job 1: the splash and the title screen.
public class FrontEndTests : SceneTest
{
	[Fact]
	public void SplashAsksForTheTitleAfterThreeSeconds ()
	{
		Host.Level("first");
		Make<PreOpening>("PreOpening");
		// The scene must still be the first one just short of three seconds and the title scene
		// 0.2 s later, so the switch has to fall across the three-second mark.
		Host.Run(2.9f, 0.1f);
		Assert.Equal("first", Application.loadedLevelName);
		Host.Run(0.2f, 0.1f);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}

	// The title screen as the StartScreen scene holds it.
	static TitleScreen Title ()
	{
		Host.Level("StartScreen");
		GameObject black = Make("fadeToBlack");
		Host.Add<GUITexture>(black);
		TitleScreen title = Host.Add<TitleScreen>(Make("TitleScreen", Make("TitleRig").transform));
		Host.Add<AudioSource>(title.gameObject).clip = Host.Clip(120f);
		title.black = Host.Add<fadeToBlack>(black);
		title.logo = Make("Logo").transform;
		Host.Add<AudioSource>(title.logo.gameObject);
		title.glows1 = Make("Glows1").transform;
		Host.Add<AudioSource>(title.glows1.gameObject);
		title.glows2 = Make("Glows2").transform;
		title.mainLight = Make<Light>("MainLight");
		title.me = Make<GUIText>("Me");
		title.tap = Make<GUIText>("Tap");
		title.shimmerLight = Make("ShimmerLight").transform;
		title.glowM = new Material();
		return title;
	}

	static void ClickThrough (TitleScreen title)
	{
		Host.Run(1f);
		// The first tap only sets skip. After 4.5 s more the logo must be showing, and a second
		// tap sets StartGame.
		Host.Click(500, 400);
		Assert.True(title.skip);
		Host.Run(4.5f);
		Assert.True(title.logo.gameObject.activeSelf);
		Host.Click(500, 400);
		Assert.True(title.StartGame);
	}

	[Fact]
	public void TitleStartsANewGameWithTheOpening ()
	{
		TitleScreen title = Title();
		ClickThrough(title);
		Assert.Equal("Opening", RunUntilLevel(10f));
		Assert.Equal(1, title.black.alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("NewGame"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
	}

	[Fact]
	public void TitleGoesOnToTheStarMapAfterACompletedLevel ()
	{
		// With level 2 recorded as complete, the title is expected to set SelectedLevel to 3 and
		// NewGame to 0, where the fresh-start test expects 1 and 1.
		PlayerPrefs.SetInt("CompleteLevel", 2);
		TitleScreen title = Title();
		ClickThrough(title);
		Assert.Equal("MapSystem2", RunUntilLevel(10f));
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("NewGame"));
	}

	[Fact]
	public void FaderReachesOneAndZeroExactlyAndWaitsBelowZero ()
	{
		fadeToBlack black = Fader();
		black.fadeSpeed = 0.2f;
		black.fade = true;
		// Starting from -0.2 at speed 0.2, alpha stays negative through 0.9 s while the texture's
		// alpha reads 0. It then clamps at exactly 1, where the texture's alpha reads 0.5, and
		// fades back down to exactly 0.
		black.alpha = -0.2f;
		Host.Run(0.9f, 0.1f);
		Assert.True(black.alpha < 0f);
		Assert.Equal(0f, black.GetComponent<GUITexture>().color.a);
		Host.Run(6f, 0.1f);
		Assert.Equal(1f, black.alpha);
		Assert.Equal(0.5f, black.GetComponent<GUITexture>().color.a);
		black.fade = false;
		Host.Run(6f, 0.1f);
		Assert.Equal(0f, black.alpha);
	}
}
