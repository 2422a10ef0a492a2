/*
 * Builds, through the host, the scene objects a level holds around the player's ship: camera,
 * fader, a ship object carrying control, shooting, health and destruct, the shield and HUD
 * scripts, a ship loader with eight part prefabs, and the level-start and loader-finished scripts.
 * The constructor first stores the selected model and the optional save in PlayerPrefs. It then
 * creates the objects and cross-links their fields, and finally wires each script's own child
 * objects and deactivates the prefabs those scripts spawn. Land and Throttle then drive the
 * finished level frame by frame or through a touch.
 */
using UnityEngine;

// The host's part for a level: the objects that a level's scene holds around the player's ship, wired as the
// scene wires them. The ship itself is built by the game's shipLoader from a saved ship string.
public class Level
{
	public ShipControl control;
	public Shooting shooting;
	public Health health;
	public ShipDestruct destruct;
	public HealthMeter meter;
	public shipLoader loader;
	public levelS start;
	public WeaponsCycle weapons;
	public PauseScreen pause;
	public Shield shield;
	public fadeToBlack black;
	public GameObject[] parts;

	// One part of a saved ship as PartSaverScript writes it: number, position, scale, rotation, flags, colour.
	public static string Part (int num, string position = "500500500", bool mid = false)
	{
		// For num 1 at the default position the string begins "01500500500100100100360360360000",
		// followed by the mid digit and then the three fixed characters. The mid flag only turns
		// that single digit from 0 to 1.
		return num.ToString("00") + position + "100100100" + "360360360" + "000" + "0" + (mid ? "1" : "0") + (char)(161 + 128) + (char)(161 + 64) + (char)(161 + 32);
	}

	// Hull 0 with an engine, a basic laser, a fuel tank and a missile launcher on it.
	public static readonly string Ship = Part(0, mid: true) + "A" + Part(1, "600500500") + "X" + "A" + Part(2, "500600500") + "X" + "A" + Part(3, "500500400") + "X" + "A" + Part(4, "500400500") + "X";

	static GameObject Make (string name, Transform parent = null) { return Host.Make(name, parent); }

	static T Add<T> (GameObject go) where T : Component { return Host.Add<T>(go); }

	// A part prefab: PartScript and PartsMaterial on the root, its parts group the first child, a mesh in it.
	static GameObject PartFab (int num, string name)
	{
		GameObject fab = Make(name);
		PartScript part = Add<PartScript>(fab);
		part.partNum = num;
		part.mass = 1f;
		part.scale = Vector3.one;
		part.partsGroup = Make("Group", fab.transform).transform;
		GameObject mesh = Make("Mesh", part.partsGroup);
		Add<Renderer>(mesh).material = new Material();
		Host.Size(Add<BoxCollider>(mesh), Vector3.one * 0.1f);
		Add<PartsMaterial>(fab).baseM = new Material();
		return fab;
	}

	// Frames until the landing hands the ship to the player.
	public void Land ()
	{
		// Steps at 30 frames a second until activate turns true, capped at 1000 frames (about 33
		// s). The cap makes a landing that never completes end the loop instead of spinning
		// forever.
		for (int i = 0; i < 1000 && !control.activate; i++) Host.Step(1f / 30f);
	}

	// A thumb on the throttle slider, at a value from 0 to 1 (about 0.62 holds the ship's height).
	public void Throttle (float value)
	{
		// Maps 0..1 onto a touch y of -200..200, the range given to sliderMax and to the throttle
		// bases' insets. For example, 0.62 gives 0.62 × 400 − 200 = 48.
		Host.Touches(new Vector2(30f, value * 400f - 200f));
	}

	public Level (string name, string save = null)
	{
		Host.Level(name);
		PlayerPrefs.SetInt("SelectedModel", 1);
		// With save null the ShipSave1 key is not written, so the level sees whatever value that
		// key already holds; the builder test depends on this case.
		if (save != null) PlayerPrefs.SetString("ShipSave1", save);
		GameObject cam = SceneTest.Kit(Make("Main Camera"));
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		Add<AudioSource>(Make("Music"));
		black = SceneTest.Fader();
		black.alpha = 1f;

		GameObject ship = Make("ShipControl");
		ship.tag = "Player";
		// As a child of the ship, the camera follows every move the ship makes.
		cam.transform.parent = ship.transform;
		control = Add<ShipControl>(ship);
		shooting = Add<Shooting>(ship);
		health = Add<Health>(ship);
		// The ship's scripts start disabled and the ship is not yet handed to the player. The
		// first level test expects control to be enabled once the save has loaded, within 3 s.
		control.enabled = shooting.enabled = health.enabled = false;
		control.activate = false;
		// The body has no gravity. The ConstantForce is what the flight test reads to see the
		// thrust.
		Add<Rigidbody>(ship).useGravity = false;
		Add<ConstantForce>(ship);
		Add<BoxCollider>(ship);
		Add<AudioSource>(ship);
		control.mainCam = cam.transform;
		control.black = black;
		control.speeds = new float[5];
		control.accels = new float[5];
		control.lerps = new float[5];
		control.maxElevation = 1000f;

		shield = Add<Shield>(SceneTest.Kit(Make("ShieldCircle", ship.transform)));
		Add<BoxCollider>(shield.gameObject).enabled = false;
		shield.control = control;
		shield.enabled = false;
		shield.acSpeed = 2f;
		shield.gui = Add<ShieldGUI>(Make("ShieldGUI"));
		shield.gui.shield = shield;
		shield.gui.shipControl = control;
		Add<GUITexture>(shield.gui.gameObject).pixelInset = new Rect(-150f, 50f, 100f, 100f);
		pause = Add<PauseScreen>(Make("PauseScreen"));
		Add<GUITexture>(pause.gameObject);
		pause.master = control;
		weapons = Add<WeaponsCycle>(Make("WeaponsCycle"));
		weapons.enabled = false;
		weapons.master = control;
		weapons.selected = 1;
		weapons.angle = -0.5f;
		weapons.baseSize = 200f;
		weapons.circleSizeMax = 100f;
		weapons.normal = true; // as the scene leaves it: Start assigns the wheel before Shooting reports the weapons
		Add<GUITexture>(weapons.gameObject);
		Add<AudioSource>(weapons.gameObject);
		control.shieldScript = shield;
		control.throttle = Add<Throttle>(Make("Throttle"));
		control.throttle.shipControl = control;
		control.throttle.sliderMax = new Vector2(-200f, 200f);
		Add<GUITexture>(control.throttle.gameObject);
		shooting.control = control;
		shooting.shield = shield;
		shooting.pauseScreen = pause;
		shooting.weaponGui = shooting.weaponBase = weapons;
		shooting.targetAimer = Add<tragetAiming>(Make("TargetAiming"));
		Add<GUITexture>(shooting.targetAimer.gameObject);
		health.control = control;
		health.shieldScript = shield;
		health.shipDestruct = destruct = Add<ShipDestruct>(ship);
		Add<ParticleSystem>(ship);
		destruct.control = control;
		meter = Add<HealthMeter>(Make("HealthMeter"));
		Add<GUITexture>(meter.gameObject);
		Add<AudioSource>(meter.gameObject);
		meter.master = health;
		meter.masterControl = control;

		loader = Add<shipLoader>(Make("Loader"));
		loader.loadShip = true;
		loader.boundsBox = Make("BoundsBox").transform;
		Add<BoxCollider>(loader.boundsBox.gameObject);
		loader.function = Add<ShipFunctions>(loader.boundsBox.gameObject);
		loader.function.enabled = false;
		loader.thrustersChecker = Make("ThrustersChecker").transform;
		// Array index i holds the prefab whose partNum is i, matching the two-digit numbers
		// Level.Part writes into a save.
		parts = new GameObject[] { PartFab(0, "PartHull"), PartFab(1, "PartEngine"), PartFab(2, "PartBasicLaser"), PartFab(3, "PartTank"), PartFab(4, "PartMissileLauncher"), PartFab(5, "PartShieldGen"), PartFab(6, "PartRadar"), PartFab(7, "PartUltimate") };
		EngineScript engine = Add<EngineScript>(parts[1]);
		engine.forewards = engine.jet = true;
		engine.thrustersMult = 1f;
		SceneTest.Wire(engine, kit: true);
		// Moves the engine's effect objects, which Wire creates, under the engine prefab, so they
		// belong to its hierarchy rather than lying loose in the scene.
		foreach (Transform t in new Transform[] { engine.glow, engine.glowBall, engine.glowplane1.transform, engine.glowplane2.transform, engine.propeller, engine.fastProp, engine.propRen.transform, engine.fastPropRen.transform })
			t.parent = parts[1].transform;
		engine.mainCam = null;
		engine.shipControl = null;
		engine.pauseScreen = null;
		Add<AudioSource>(parts[1]);
		Add<TankFuel>(parts[3]).Fuel = 5f;
		MissileLauncher launcher = Add<MissileLauncher>(parts[4]);
		SceneTest.Wire(launcher, kit: true);
		launcher.smokePuff.SetActive(false);
		SceneTest.Wire(Add<ShiledGen>(parts[5]), kit: true);
		SceneTest.Wire(Add<Ultimate>(parts[7]), 4, kit: true).enemies = null; // Start finds the level's "Enemies", if it has one
		// Deactivated, so none of the prefabs' scripts run in the scene by themselves.
		foreach (GameObject fab in parts) fab.SetActive(false);
		loader.partFabs = parts;

		start = Add<levelS>(Make("LevelStart"));
		start.enabled = false;
		start.shipScript = control;
		start.shipControl = ship.transform;
		start.mainCam = cam.transform;
		start.black = black;
		start.fogDist = 300f;
		LoaderLoaded loaded = Add<LoaderLoaded>(Make("LoaderLoaded"));
		loaded.loader = loader;
		loaded.shipControl = control;
		loaded.fader = black;
		loaded.shooter = shooting;
		loaded.health = health;
		loaded.levelStart = start;
		loaded.weapons = weapons;

		SceneTest.Wire(start, kit: true);
		// The landing clip is 20 s long, which is why the first level test waits 25 s before
		// expecting Landed.
		Host.Length(start.shipMesh.GetComponent<Animation>(), "Land", 20f);
		SceneTest.Wire(control, kit: true);
		control.planetoid = null; // only Ternok's scene has a planetoid
		SceneTest.Wire(shooting, kit: true);
		Add<BasicLaser>(shooting.laser.gameObject).damage = 10f;
		Add<BoxCollider>(shooting.laser.gameObject).isTrigger = true;
		SceneTest.Wire(health, kit: true);
		SceneTest.Wire(shield, kit: true);
		SceneTest.Wire(pause, kit: true);
		SceneTest.Wire(weapons, kit: true);
		SceneTest.Wire(control.throttle, kit: true);
		// Both slider bases cover y -200 to 200 in a 60-pixel strip starting at x 0. Throttle's
		// touches at x 30 fall inside that strip.
		control.throttle.bases[0].pixelInset = control.throttle.bases[1].pixelInset = new Rect(0f, -200f, 60f, 400f);
		SceneTest.Wire(destruct, kit: true);
		SceneTest.Wire(meter, kit: true);
		destruct.explode.SetActive(false);
		destruct.destroyFab.gameObject.SetActive(false);
		SceneTest.Wire(shield.gui, kit: true);
		SceneTest.Wire(shooting.targetAimer, kit: true);
		Missile missile = Add<Missile>(SceneTest.Kit(shooting.missileFab.gameObject));
		Add<ConstantForce>(missile.gameObject);
		Add<BoxCollider>(missile.gameObject).isTrigger = true;
		SceneTest.Wire(missile, kit: true);
		foreach (Transform t in new Transform[] { missile.missileMesh, missile.wing1, missile.wing2, missile.wing3, missile.wing4, missile.smoke.transform, missile.fire.transform, missile.targetter.transform })
			t.parent = missile.transform;
		// Shots and missiles fly on their velocity alone, with no drop from gravity.
		shooting.missileFab.useGravity = shooting.laser.useGravity = false;
		// These projectile and effect prefabs are hidden as well. The weapon test finds its fired
		// shot by the name "laser(Clone)".
		foreach (GameObject fab in new GameObject[] { missile.Explode, missile.ExplodeWater, missile.LavaSplash, shooting.missileFab.gameObject, shooting.laser.gameObject, shooting.Gatlaser.gameObject, shooting.bombfab.gameObject, shooting.targetfab.gameObject }) fab.SetActive(false);
		foreach (GameObject fab in new GameObject[] { control.deathExplode, control.deathExplodeWater, control.lavaSplash, control.splash, control.ShipHit }) fab.SetActive(false);
	}
}
