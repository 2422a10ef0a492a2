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
}
