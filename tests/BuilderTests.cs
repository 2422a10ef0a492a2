using UnityEngine;
using Xunit;

// Jobs 6 to 10: the ship builder.
public class BuilderTests : SceneTest
{
	static void Drag (Vector3 from, Vector3 to, int frames = 10)
	{
		Host.Mouse(from, true);
		Host.Step(1f / 30f);
		for (int i = 1; i <= frames; i++) {
			Host.Mouse(Vector3.Lerp(from, to, (float)i / frames), true);
			Host.Step(1f / 30f);
		}
		Host.Run(0.1f); // a player's hand rests a moment before letting go
		Host.Mouse(to, false);
		Host.Step(1f / 30f);
	}

	[Fact]
	public void DraggingTurnsTheCameraAndPartsSnapMirrorOrVanish ()
	{
		Builder builder = new Builder();
		Host.Run(0.5f);
		Transform pivot = builder.cam.transform.parent;
		Drag(new Vector3(700f, 300f, 0f), new Vector3(800f, 300f, 0f));
		Assert.Equal(50f, builder.cam.rotation.x, 1);
		Drag(new Vector3(800f, 300f, 0f), new Vector3(700f, 300f, 0f));
		Host.Run(0.2f);
		Assert.Equal(0f, pivot.localEulerAngles.y, 1);

		Transform hull = builder.saver.root.transform;
		Transform connector = GameObject.Find("PartBody(Clone)/Group/E").transform;
		builder.cam.SendMessage("PartSelect", 1);
		PartScript engine = builder.cam.partScript;
		Assert.Equal("PartEngine(Clone)", engine.name);
		Drag(new Vector3(100f, 50f, 0f), builder.Screen(connector.position));
		Host.Run(0.5f);
		Assert.Same(hull.GetComponent<PartScript>().partsGroup, engine.transform.parent);
		Assert.True(engine.mirror);
		Assert.Equal(-engine.transform.localPosition.x, engine.mirror.localPosition.x, 3);
		Assert.Same(engine.transform.parent, engine.mirror.parent);

		builder.cam.SendMessage("PartSelect", 2);
		PartScript gun = builder.cam.partScript;
		Drag(new Vector3(100f, 50f, 0f), new Vector3(900f, 650f, 0f));
		Host.Run(0.5f);
		Assert.False(gun);
	}

	[Fact]
	public void ColourPickedOnTheWheelColoursAPartItsMirrorAndThenAll ()
	{
		Builder builder = new Builder();
		Host.Run(0.5f);
		PartScript engine = builder.Snap(1, "E");
		ColorWheel wheel = builder.cam.colorWheel;
		Host.Click(25f, 500f);
		Host.Run(1f);
		Assert.True(wheel.expanded);

		Host.Click(107.7f, Screen.height - 208f + 80f);
		Assert.Equal(1f, wheel.finalColor.r, 2);
		Assert.True(wheel.finalColor.g < 0.3f && wheel.finalColor.b < 0.3f);
		Color picked = wheel.finalColor;
		Vector3 square = new Vector3(248f, Screen.height - 152f, 0f);
		Vector3 target = builder.Screen(engine.partsGroup.GetChild(0).position + new Vector3(0f, 0.15f, 0f)); // on the engine, clear of the connector under it
		Host.Mouse(square, true);
		Host.Step(1f / 30f);
		Host.Mouse(target, true);
		Host.Run(0.1f);
		Host.Mouse(target, false);
		Host.Run(0.2f);
		Assert.Equal(picked, engine.GetComponent<PartsMaterial>().selectColor);
		Assert.Equal(picked, engine.mirror.GetComponent<PartsMaterial>().selectColor);
		Assert.Equal(picked, engine.partsGroup.GetChild(0).GetComponent<Renderer>().material.color);
		PartsMaterial hull = builder.saver.root.GetComponent<PartsMaterial>();
		Assert.NotEqual(picked, hull.selectColor);

		wheel.SendMessage("AllButton");
		Host.Step(1f / 30f);
		Assert.Equal(picked, hull.selectColor);
		Assert.Equal(picked, engine.mirror.GetComponent<PartsMaterial>().selectColor);
	}

	[Fact]
	public void SavedShipLoadsBackAfterNewAndUndoReloadsIt ()
	{
		Builder builder = new Builder();
		Host.Run(0.5f);
		PartScript engine = builder.Snap(1, "E");
		Vector3 place = engine.transform.localPosition;
		Color paint = new Color(0.5f, 0.25f, 0.75f);
		builder.cam.SendMessage("ColorApplyAll", paint);
		builder.saver.saveName.text = "Falcon";
		builder.cam.SendMessage("Save", 2);
		Host.Run(0.2f);
		string save = PlayerPrefs.GetString("ShipSave2");
		Assert.StartsWith(Level.Part(0, mid: true).Substring(0, 34), save);
		Assert.Equal("A01", save.Substring(37, 3));
		Assert.EndsWith("X", save);
		Assert.Equal(1 + 37 + 37 + 1, save.Length);
		Assert.Equal("Falcon", PlayerPrefs.GetString("ShipName2"));
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedModel"));

		builder.cam.SendMessage("New");
		Host.Run(0.5f);
		Assert.False(engine);
		PartScript root = builder.saver.root;
		Assert.Equal(0, root.partsGroup.childCount - 3);

		builder.cam.SendMessage("Load", 2);
		Host.Run(2f);
		Assert.False(root);
		root = builder.saver.root;
		PartScript loaded = null;
		foreach (Transform child in root.partsGroup) if (child.GetComponent<PartScript>() && child.localPosition.x > 0f) loaded = child.GetComponent<PartScript>();
		Assert.Equal("PartEngine(Clone)", loaded.name);
		Assert.Equal(place.x, loaded.transform.localPosition.x, 0.005f);
		Assert.Equal(place.z, loaded.transform.localPosition.z, 0.005f);
		Assert.Equal(paint.b, loaded.GetComponent<PartsMaterial>().selectColor.b, 0.005f);
		Assert.True(loaded.mirror);

		Object.Destroy(loaded.gameObject);
		builder.cam.SendMessage("Undo");
		Host.Run(2f);
		Assert.NotSame(root, builder.saver.root);
		Assert.Equal(2, builder.saver.root.partsGroup.childCount - 3);
	}
}
