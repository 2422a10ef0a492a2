using UnityEngine;
using Xunit;

// Jobs 2 and 3: the star map (MapSystem2) and the older star map (MapSystem).
public class MapTests : SceneTest
{
	// The MapSystem2 scene: the camera with MapSelect on its rig, the planets, the mother ship and the ship list.
	static MapSelect StarMap ()
	{
		Host.Level("MapSystem2");
		MapStars stars = Make<MapStars>("MapStars");
		stars.levelCodes = new string[] { "A", "B", "C", "D", "E" };
		GameObject cam = Make("Main Camera", Make("CamRig").transform);
		cam.tag = "MainCamera";
		MapSelect map = Host.Add<MapSelect>(cam);
		map.cam = Host.Add<Camera>(cam);
		map.mapStars = stars;
		map.black = Make<fadeToBlack>("fadeToBlack");
		Host.Add<GUITexture>(map.black.gameObject);
		map.planets = new Transform[5];
		for (int i = 0; i < 5; i++) {
			map.planets[i] = Make("Planet" + i).transform;
			map.planets[i].position = new Vector3(i * 60f, 0f, i * 100f);
			map.planets[i].localScale = Vector3.one * 5f;
			map.planets[i].tag = "Terrain";
			Host.Add<BoxCollider>(map.planets[i].gameObject);
		}
		map.motherShipOrbit = Make("MotherShipOrbit").transform;
		map.motherShip = Make("MotherShip", map.motherShipOrbit).transform;
		map.motherShipAim = Make("MotherShipAim", map.motherShipOrbit).transform;
		map.shipLoad = Make<shipLoadsScreen>("ShipLoad");
		map.shipLoad.master = map.transform;
		map.shipLoad.newLoad = true;
		Host.Add<GUITexture>(map.shipLoad.gameObject).pixelInset = new Rect(-50f, -50f, 100f, 100f);
		Host.Add<AudioSource>(map.shipLoad.gameObject);
		Wire(map.shipLoad);
		Host.Add<GUITexture>(map.shipLoad.helpWindow);
		foreach (GUITexture hex in map.shipLoad.hexs) { Host.Add<GUIText>(hex.gameObject); Host.Add<AudioSource>(hex.gameObject); }
		Wire(map, 5);
		Host.Add<AudioSource>(map.white.gameObject);
		Host.Add<AudioSource>(map.ignitionLights[0].gameObject);
		MapDialogueText briefing = Wire(Make<MapDialogueText>("Dialogue"), 12);
		briefing.map = map;
		MapBoxOpener box = Make<MapBoxOpener>("MapBox");
		Host.Add<GUITexture>(box.gameObject);
		Host.Add<AudioSource>(box.gameObject);
		box.titles = map.titles;
		box.mapSelect = map;
		box.mapStars = stars;
		Wire(box, 8);
		Host.Add<GUITexture>(box.arrow);
		Host.Add<GUIText>(box.arrow);
		return map;
	}

	static void ClickAt (Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Host.Click(p.x, p.y);
	}

	[Fact]
	public void StarMapFliesToAReachedPlanetAndLaunchesTheChosenShip ()
	{
		PlayerPrefs.SetInt("CompleteLevel", 1);
		PlayerPrefs.SetInt("SelectedLevel", 1);
		PlayerPrefs.SetString("BStars", "A0A00");
		MapSelect map = StarMap();
		Host.Run(2f);
		Assert.Equal(0, map.levelSelected);
		ClickAt(map.planets[1].position);
		Assert.True(map.launch);
		Host.Run(10f);
		Assert.Equal(1, map.levelSelected);
		Assert.False(map.launch);
		Host.Run(3f);
		Assert.StartsWith("dialogueS0", GameObject.Find("Dialogue").GetComponent<MapDialogueText>().dialoguetext.text);
		MapBoxOpener box = GameObject.Find("MapBox").GetComponent<MapBoxOpener>();
		Host.Click(60f, 40f);
		Host.Run(1f);
		Assert.True(box.opened);
		Assert.Equal(new bool[] { true, false, true, false, false }, box.planetStars[0..5]);
		ClickAt(map.planets[1].position);
		Assert.True(map.levelOpen);
		Host.Run(2f);
		GUITexture hex = map.shipLoad.hexGlows[2];
		Host.Click(Screen.width / 2 + hex.pixelInset.x + hex.pixelInset.width / 2, Screen.height / 2 + hex.pixelInset.y + hex.pixelInset.height / 2);
		Assert.True(map.levelStart);
		Assert.Equal("Sek2", RunUntilLevel(20f));
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedModel"));
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
	}
}
