/*
 * Each test builds a level through Level with a chosen saved ship, usually lands it, and then
 * drives it by tilt, buttons, mouse or direct messages. It checks the ship's derived numbers and
 * the effects on enemies, health, fuel and PlayerPrefs. After landing, several tests make the
 * ship's body kinematic so it holds still while shots, pickups, stars and enemies are placed
 * relative to its position. Star builds one collectable star together with its own radar blip.
 */
using UnityEngine;
using Xunit;

// Jobs 11 to 17: the level's start, flight, weapons, shield, pickups, radar and HUD, pause and retry.
public class LevelTests : SceneTest
{
	[Fact]
	public void LevelBuildsTheSavedShipAndHandsItToThePlayer ()
	{
		Level level = new Level("Alenthia2", Level.Ship);
		// Each part placed once in Level.Ship is expected twice in the functions: the part and its
		// mirror.
		Host.Run(3f);
		Assert.True(level.loader.loadLevel);
		Assert.True(level.control.enabled);
		ShipFunctions functions = level.control.functions;
		Assert.NotNull(functions);
		Assert.Equal("ShipControlMesh", functions.name);
		Assert.Equal(2, functions.Engines.Length);
		Assert.Equal(2, functions.BasicLasers.Length);
		Assert.Equal(2, functions.Tanks.Length);
		Assert.Equal(2, functions.Missiles.Length);
		// 3000 plus 200 per unit of fuel in each of the two tanks of 5: 3000 + 2 × 200 × 5 = 5000.
		Assert.Equal(3000 + 2 * 200 * 5f, level.control.maxFuel);
		Assert.False(level.control.activate);
		Host.Run(25f);
		Assert.True(level.start.Landed);
		Assert.True(level.control.activate);
	}

	[Theory]
	[InlineData(false, 2f)]
	[InlineData(true, 8f)]
	public void ShipsWeightAndHealthComeFromItsMass (bool armed, float mass)
	{
		Level level = new Level("Alenthia2", armed ? Level.Ship : Level.Part(0, mid: true) + "A" + Level.Part(1, "600500500") + "X");
		Host.Run(3f);
		Assert.Equal(mass, level.control.functions.mass);
		// Expected weight is sqrt(mass)/10 with a floor of 0.2, and health is weight × 50 + 10.
		// Mass 2 gives 0.141, raised to 0.2, so health is 20. Mass 8 gives 0.283, so health is
		// about 24.1.
		float weight = Mathf.Max(Mathf.Sqrt(mass) / 10, 0.2f);
		Assert.Equal(weight, level.control.initialWeight, 3);
		Assert.Equal(weight * 50 + 10, level.control.maxHealth, 3);
	}

	[Fact]
	public void LevelWithNoSavedShipSendsThePlayerToTheBuilder ()
	{
		// No save is passed, so ShipSave1 is left unwritten. The level is expected to switch to
		// the builder within a second.
		new Level("Sek2");
		Assert.Equal("Builder", RunUntilLevel(1f));
	}

	[Fact]
	public void ShipFliesOnTiltBurnsFuelTakesHitsAndDies ()
	{
		Level level = new Level("Alenthia2", Level.Ship);
		MotionBlurEffect blur = Host.Add<MotionBlurEffect>(Make("MotionBlur"));
		Host.Add<GUITexture>(blur.gameObject);
		blur.blurOn = true; // it reads the whole screen into its texture each frame
		level.Land();
		Transform ship = level.control.transform;
		Vector3 from = ship.position;
		float fuel = level.control.fuelMeter;
		// Tilt along y must push Move.y above 0.5 and the forward thrust above zero. Within 2 s
		// the ship must also move over a unit in z and burn fuel.
		Host.Tilt(new Vector3(0f, 0.6f, 0f));
		Host.Run(2f);
		Assert.True(level.control.Move.y > 0.5f);
		Assert.True(ship.GetComponent<ConstantForce>().relativeForce.z > 0f);
		Assert.True(ship.position.z > from.z + 1f);
		Assert.True(level.control.fuelMeter < fuel);

		float health = level.health.health;
		// A hit of 20 costs 2 health, a tenth of the amount sent. The meter then shows health and
		// max health times ten, cut to whole numbers.
		ship.SendMessage("Hit", 20);
		Assert.Equal(health - 2f, level.health.health, 3);
		Host.Run(0.5f);
		Assert.Equal("HEALTH " + (int)(level.health.health * 10) + " / " + (int)(level.health.maxHealth * 10), level.meter.healthTexts[0].text);

		// DeathHit must start the destruct within a tenth of a second. 12 s later the fader must
		// be in its death state and fully black.
		ship.SendMessage("DeathHit");
		Host.Run(0.1f);
		Assert.True(level.control.death);
		Assert.True(level.destruct.destroy);
		Host.Run(12f);
		Assert.True(level.black.death);
		Assert.Equal(1f, level.black.alpha);
	}

	[Fact]
	public void WeaponWheelOffersTheShipsWeaponsAndTheirShotsHitAnEnemy ()
	{
		Level level = new Level("Alenthia2", Level.Ship);
		level.Land();
		Host.Run(1.5f);
		// 1 and 5 are the wheel numbers expected for this ship's laser and missile launcher.
		Assert.Equal(new int[] { 1, 5 }, level.weapons.available);
		level.control.GetComponent<Rigidbody>().isKinematic = true; // resting on the pad: the stand-in has no ground to hold it

		// The enemy sits 40 units along the ray through the screen point three quarters of the way
		// up, centred across, so that the shots fired next can reach it.
		Ray aim = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height * 0.75f, 0f));
		BasicEnemyHealth enemy = Make<BasicEnemyHealth>("Enemy");
		enemy.tag = "Enemy";
		enemy.maxHealth = 100f;
		enemy.transform.position = aim.GetPoint(40f);
		enemy.transform.localScale = Vector3.one * 6f;
		Host.Add<BoxCollider>(enemy.gameObject);
		Host.Add<AudioSource>(enemy.gameObject);
		Wire(enemy, kit: true);
		Host.Step(1f / 30f);
		float fuel = level.control.fuelMeter;
		// A single frame of Fire3 with the laser selected must fire a shot moving faster than 100
		// and cost at least 1 fuel. Half a second later the shot is gone and the enemy has lost
		// exactly the laser's damage.
		Host.Button("Fire3", true);
		Host.Step(1f / 30f);
		Host.Button("Fire3", false);
		GameObject shot = GameObject.Find("laser(Clone)");
		Assert.NotNull(shot);
		Assert.True(Vector3.Distance(shot.GetComponent<Rigidbody>().velocity, Vector3.zero) > 100f);
		Assert.True(level.control.fuelMeter <= fuel - 1f);
		Host.Run(0.5f);
		Assert.False(shot);
		Assert.Equal(100f - level.shooting.laser.GetComponent<BasicLaser>().damage, enemy.health);

		// Select must move the selection to weapon 5. Holding Fire3 for half a second locks the
		// one enemy, and releasing it costs at least 30 fuel.
		Host.Button("Select", true);
		Host.Step(1f / 30f);
		Host.Button("Select", false);
		Host.Step(1f / 30f);
		Assert.Equal(5, level.shooting.selected);
		Host.Button("Fire3", true);
		Host.Run(0.5f);
		Assert.Equal(1, level.shooting.lockedTargets);
		fuel = level.control.fuelMeter;
		Host.Button("Fire3", false);
		Host.Step(1f / 30f);
		Assert.True(level.control.fuelMeter <= fuel - 30f);
		Host.Run(3f);
		Assert.True(enemy.health < 100f);
	}

	[Fact]
	public void UltimateChargesWhileHeldAndStrikesWhatIsAheadInALevelWithNoEnemiesGroup ()
	{
		Level level = new Level("Alenthia2", Level.Part(0, mid: true) + "A" + Level.Part(7, "500600500") + "X");
		level.Land();
		Host.Run(1.5f);
		Assert.Equal(new int[] { 6 }, level.weapons.available);
		level.control.GetComponent<Rigidbody>().isKinematic = true;
		Ultimate ultimate = level.control.functions.Ultimates[0].GetComponent<Ultimate>();
		BasicEnemyHealth enemy = Make<BasicEnemyHealth>("Enemy");
		enemy.tag = "Enemy";
		enemy.maxHealth = 500f;
		enemy.transform.localScale = Vector3.one * 6f;
		Host.Add<BoxCollider>(enemy.gameObject);
		Host.Add<AudioSource>(enemy.gameObject);
		Wire(enemy, kit: true);
		ultimate.orb.transform.position = level.control.transform.position + level.control.transform.TransformDirection(Vector3.forward) * 10f; // the orb, at the ship's nose

		// Holding Fire3 for 1.2 s must bring chargeTimer to 4. The enemy is moved in front only
		// after charging. On release each ultimate takes 100, so two take 200 off its 500.
		Host.Button("Fire3", true);
		Host.Run(1.2f);
		Assert.Equal(4f, ultimate.chargeTimer);
		enemy.transform.position = level.control.transform.position + level.control.transform.TransformDirection(Vector3.forward) * 40f; // straight ahead
		Host.Button("Fire3", false);
		Host.Run(0.1f);
		Assert.Equal(500f - 100f * level.control.functions.Ultimates.Length, enemy.health); // the ultimate and its mirror
	}

	[Fact]
	public void RaisedShieldTurnsAHitIntoHealing ()
	{
		Level level = new Level("Alenthia2", Level.Part(0, mid: true) + "A" + Level.Part(1, "600500500") + "X" + "A" + Level.Part(5, "500600500") + "X");
		level.Land();
		level.control.GetComponent<Rigidbody>().isKinematic = true; // resting on the pad
		Assert.True(level.shield.enabled);
		Assert.True(level.shield.health);
		Transform ship = level.control.transform;
		// The ship takes damage first, so that healing can be seen later.
		ship.SendMessage("Hit", 50);
		float hurt = level.health.health;
		Assert.True(hurt < level.health.maxHealth);

		float fuel = level.control.fuelMeter;
		// The press at 100 pixels from the right edge and 100 up must raise the shield, and
		// holding it for half a second must use fuel.
		Host.Mouse(new Vector3(Screen.width - 100f, 100f, 0f), true);
		Host.Run(0.5f);
		Assert.True(level.shield.active);
		Assert.True(level.shield.alpha > 0f);
		Assert.True(level.control.fuelMeter < fuel);

		EnemyLaser shot = Make<EnemyLaser>("EnemyLaser");
		shot.damage = 10f;
		Wire(shot, kit: true);
		shot.heal.SetActive(false);
		shot.explode.SetActive(false);
		Host.Add<BoxCollider>(shot.gameObject);
		Rigidbody body = Host.Add<Rigidbody>(shot.gameObject);
		body.useGravity = false;
		// Starting 20 ahead in z and moving at 100 toward the ship, the shot arrives in about 0.2
		// s. With the shield up, its 10 damage must give back 1 health instead.
		shot.transform.position = ship.position + new Vector3(0f, 0f, 20f);
		body.velocity = new Vector3(0f, 0f, -100f);
		Host.Run(0.5f);
		Assert.False(shot);
		Assert.Equal(hurt + 1f, level.health.health, 3);
	}

	// A star of the level as its prefab holds it: StarCollect, its radar blip, a trigger to touch.
	internal static StarCollect Star (int num, Transform group, Vector3 position)
	{
		StarCollect star = Make<StarCollect>("Star" + num, group);
		star.StarNum = num;
		star.transform.position = position;
		Kit(star.gameObject);
		Host.Add<BoxCollider>(star.gameObject).isTrigger = true;
		Wire(star, kit: true);
		// Each star gets its own blip object, which carries a RadarPoint reached through
		// radarScript.
		EnemyRadar blip = Host.Add<EnemyRadar>(star.gameObject);
		blip.radarPoint = Kit(Make("StarBlip" + num)).GetComponent<GUITexture>();
		blip.radarScript = Host.Add<RadarPoint>(blip.radarPoint.gameObject);
		return star;
	}

	[Fact]
	public void PickupsHealAndStarsAreCollectedAndSaved ()
	{
		// Starts the level-A star record at "A0000". After star 2 is collected, saving is expected
		// to write "AA000" under AStarsNEW.
		PlayerPrefs.SetString("AStars", "A0000");
		Level level = new Level("Alenthia2", Level.Ship);
		Make("EnemiesRadarPoints");
		StarCollects stars = Make<StarCollects>("Stars");
		stars.LevelCode = "A";
		stars.starsCollect = new bool[5];
		stars.stars = new GameObject[5];
		for (int i = 0; i < 5; i++) stars.stars[i] = Star(i + 1, stars.transform, new Vector3(100f * (i + 1), 0f, 0f)).gameObject;
		StarCollect first = stars.stars[0].GetComponent<StarCollect>(), second = stars.stars[1].GetComponent<StarCollect>();
		level.Land();
		level.control.GetComponent<Rigidbody>().isKinematic = true; // resting on the pad
		// Star 1 must already be gone by the end of the landing, with its slot nulled.
		// starsCollect later counts it as collected.
		Assert.False(first);
		Assert.Null(stars.stars[0]);
		Transform ship = level.control.transform;

		ship.SendMessage("Hit", 50);
		float hurt = level.health.health;
		PickupScript pickup = Make<PickupScript>("Pickup");
		// A size-1 pickup placed 30 ahead must stay in place and not be a fuel pickup. Once moved
		// onto the ship, it must be taken and heal 5.
		pickup.pickupSize = 1;
		Kit(pickup.gameObject);
		Host.Size(Host.Add<BoxCollider>(pickup.gameObject), Vector3.one * 0.02f);
		pickup.GetComponent<BoxCollider>().isTrigger = true;
		Wire(pickup, kit: true);
		pickup.sparkle.SetActive(false);
		pickup.transform.position = ship.position + new Vector3(0f, 0f, 30f);
		Host.Run(0.5f);
		Assert.False(pickup.fuel);
		Assert.True(pickup);
		pickup.transform.position = ship.position;
		Host.Run(0.1f);
		Assert.False(pickup);
		Assert.Equal(hurt + 5f, level.health.health, 3);

		second.transform.position = ship.position;
		Host.Run(3f);
		Assert.True(second.collected);
		Assert.False(second);
		Assert.Equal(new bool[] { true, true, false, false, false }, stars.starsCollect);
		stars.save = true;
		Host.Step(1f / 30f);
		Assert.Equal("AA000", PlayerPrefs.GetString("AStarsNEW"));
	}

	[Fact]
	public void RadarPartsSetTheRangeAndBlipsSitByAngleAndDistance ()
	{
		Level level = new Level("Alenthia2", Level.Part(0, mid: true) + "A" + Level.Part(1, "600500500") + "X" + "A" + Level.Part(6, "500600500") + "X");
		Make("EnemiesRadarPoints");
		RadarScript radar = Make<RadarScript>("Radar");
		Host.Add<GUITexture>(radar.gameObject);
		Host.Add<AudioSource>(radar.gameObject);
		radar.master = level.control;
		radar.pointsGroup = GameObject.Find("EnemiesRadarPoints").transform;
		// Two radar parts, the part and its mirror, must give a range of 100. An enemy 25 straight
		// ahead must then sit centred in x, and 25/100 of half the radar's width times 0.75 above
		// the centre.
		radar.rSize = 200f;
		radar.scanSpeed = 1f;
		Wire(radar, kit: true);
		EnemyRadar enemy = Make<EnemyRadar>("Enemy");
		enemy.radarPoint = Kit(Make("EnemyBlip")).GetComponent<GUITexture>();
		enemy.radarScript = Host.Add<RadarPoint>(enemy.radarPoint.gameObject);
		level.Land();
		level.control.GetComponent<Rigidbody>().isKinematic = true; // resting on the pad
		Transform ship = level.control.transform;
		enemy.transform.position = ship.position + new Vector3(0f, 0f, 25f);
		Host.Run(2f);

		Assert.Equal(2, level.control.functions.Radars.Length);
		Assert.Equal(100f, radar.radarDist);
		Rect r = radar.GetComponent<GUITexture>().pixelInset, b = enemy.radarPoint.pixelInset;
		Assert.Equal(0f, b.x - (r.x + r.width / 2 - b.width / 2), 2);
		Assert.Equal(25f / 100f * r.width / 2 * 0.75f, b.y - (r.y + r.height / 2 - b.width / 2), 2);
		Assert.True(enemy.radarPoint.enabled);
	}
}
