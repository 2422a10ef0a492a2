// The start: Unity would load the first scene and run its scripts. Here the host's part is played by hand:
// the splash (PreOpening), then the title screen as the StartScreen scene holds it, clicked as a player would.
using System;
using UnityEngine;

static class Start
{
	const float Frame = 1f / 30f;

	static void Main ()
	{
		Host.Reset();
		Host.Level("first");
		Host.Add<PreOpening>(Host.Make("PreOpening"));
		Console.WriteLine("Splash: PreOpening is running.");
		Until(() => Application.loadedLevelName != "first", 10f);
		Console.WriteLine("The game asked for \"" + Application.loadedLevelName + "\" at " + Time.time.ToString("0.0") + " s.");

		TitleScreen title = BuildTitle();
		Console.WriteLine("Title screen built; the intro plays.");
		Until(() => false, 1f);
		Console.WriteLine("Click (skip the intro).");
		Host.Click(Screen.width / 2, Screen.height / 2);
		Until(() => title.logo.gameObject.activeSelf, 5f);
		Console.WriteLine("The logo shows at " + Time.time.ToString("0.0") + " s.");
		Until(() => title.logoActivate >= 4f, 10f);
		Console.WriteLine("Click (start).");
		Host.Click(Screen.width / 2, Screen.height / 2);
		Until(() => title.black.alpha >= 0.5f, 10f);
		Console.WriteLine("Fading to black: alpha " + title.black.alpha.ToString("0.00") + ".");
		Until(() => Application.loadedLevelName != "StartScreen", 10f);
		Console.WriteLine("Faded to black: alpha " + title.black.alpha.ToString("0.00") + ".");
		Console.WriteLine("PlayerPrefs: NewGame " + PlayerPrefs.GetInt("NewGame") + ", SelectedLevel " + PlayerPrefs.GetInt("SelectedLevel") + ".");
		Console.WriteLine("The game asked for \"" + Application.loadedLevelName + "\".");
	}

	static void Until (Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += Frame) Host.Step(Frame);
	}

	// The StartScreen scene: the title with its music, the fader, the logo, glows, light and texts.
	static TitleScreen BuildTitle ()
	{
		GameObject black = Host.Make("fadeToBlack");
		Host.Add<GUITexture>(black);
		TitleScreen title = Host.Add<TitleScreen>(Host.Make("TitleScreen", Host.Make("TitleRig").transform));
		Host.Add<AudioSource>(title.gameObject).clip = Host.Clip(120f);
		title.black = Host.Add<fadeToBlack>(black);
		title.logo = Host.Make("Logo").transform;
		Host.Add<AudioSource>(title.logo.gameObject);
		title.glows1 = Host.Make("Glows1").transform;
		Host.Add<AudioSource>(title.glows1.gameObject);
		title.glows2 = Host.Make("Glows2").transform;
		title.mainLight = Host.Add<Light>(Host.Make("MainLight"));
		title.me = Host.Add<GUIText>(Host.Make("Me"));
		title.tap = Host.Add<GUIText>(Host.Make("Tap"));
		title.shimmerLight = Host.Make("ShimmerLight").transform;
		title.glowM = new Material();
		return title;
	}
}
