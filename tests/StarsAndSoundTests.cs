using UnityEngine;
using Xunit;

// Jobs 4 and 5: the stars and parts after a level (MapStars), and the sound test.
public class StarsAndSoundTests : SceneTest
{
	// A planet prefab: PlanetRotate on its root, its glow the first child.
	static GameObject Planet (string name)
	{
		PlanetRotate planet = Make<PlanetRotate>(name);
		Host.Add<PlanetGlowRotate>(Make("Glow", planet.transform).gameObject);
		planet.gameObject.SetActive(false);
		return planet.gameObject;
	}

	[Fact]
	public void AfterALevelTheNewStarsAreCountedSavedAndUnlockParts ()
	{
		Host.Level("MapStars");
		PlayerPrefs.SetInt("SelectedLevel", 2);
		PlayerPrefs.SetString("AStars", "AAAAA");
		PlayerPrefs.SetString("BStars", "A0000");
		PlayerPrefs.SetString("BStarsNEW", "A0A0A");
		MapStarsAssign assign = Make<MapStarsAssign>("MapStarsCamera");
		Host.Add<AudioSource>(assign.gameObject);
		assign.saveOver = true;
		assign.levelCodes = new string[] { "A", "B", "C", "D", "E" };
		assign.planets = new GameObject[] { Planet("Alenthia"), Planet("Sek"), Planet("Veloni"), Planet("Keplar"), Planet("Ternok") };
		assign.partsInts = new int[] { 1, 1, 1, 1, 1, 1, 2, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		assign.partNumInts = new int[40];
		for (int i = 0; i < 40; i++) assign.partNumInts[i] = i;
		assign.black = Make<fadeToBlack>("fadeToBlack");
		Host.Add<GUITexture>(assign.black.gameObject);
		Wire(assign, 40);
		foreach (Component c in new Component[] { assign.helpText, assign.starsAdd, assign.shelf, assign.partBox, assign.ms })
			Host.Add<AudioSource>(c.gameObject);
		foreach (GUITexture star in assign.stars) Host.Add<AudioSource>(star.gameObject);
		assign.helpTxt = "Tap to go on";

		Host.Run(1f);
		Assert.Equal("A0A0A", PlayerPrefs.GetString("BStars"));
		Assert.Equal(2, assign.specialStars.Length);
		Assert.Equal(5, assign.partsGet);
		Assert.Equal(8, assign.starNumberAddNew);
		Assert.Equal(5, assign.partsHolders.Length);
		Assert.Same(assign.partTexs[10], assign.partsHolders[4].texture);
		Host.Run(3f);
		Assert.Equal("= 8", assign.starsAdd.text);
		Host.Click(500f, 400f);
		Assert.Equal("MapSystem2", RunUntilLevel(10f));
	}
}
