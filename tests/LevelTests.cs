using UnityEngine;
using Xunit;

// Jobs 11 to 17: the level's start, flight, weapons, shield, pickups, radar and HUD, pause and retry.
public class LevelTests : SceneTest
{
	[Fact]
	public void LevelBuildsTheSavedShipAndHandsItToThePlayer ()
	{
		Level level = new Level("Alenthia2", Level.Ship);
		Host.Run(3f);
		Assert.True(level.loader.loadLevel);
		Assert.True(level.control.enabled);
		ShipFunctions functions = level.control.functions;
		Assert.NotNull(functions);
		Assert.Equal("ShipControlMesh", functions.name);
		Assert.Equal(2, functions.Engines.Length);
		Assert.Equal(2, functions.BasicLasers.Length);
		Assert.Equal(2, functions.Tanks.Length);
		Assert.Equal(3000 + 2 * 200 * 5f, level.control.maxFuel);
		Assert.False(level.control.activate);
		Host.Run(25f);
		Assert.True(level.start.Landed);
		Assert.True(level.control.activate);
	}

	[Fact]
	public void LevelWithNoSavedShipSendsThePlayerToTheBuilder ()
	{
		new Level("Sek2");
		Assert.Equal("Builder", RunUntilLevel(1f));
	}

	[Fact]
	public void ShipFliesOnTiltBurnsFuelTakesHitsAndDies ()
	{
		Level level = new Level("Alenthia2", Level.Ship);
		level.Land();
		Transform ship = level.control.transform;
		Vector3 from = ship.position;
		float fuel = level.control.fuelMeter;
		Host.Tilt(new Vector3(0f, 0.6f, 0f));
		Host.Run(2f);
		Assert.True(level.control.Move.y > 0.5f);
		Assert.True(ship.GetComponent<ConstantForce>().relativeForce.z > 0f);
		Assert.True(ship.position.z > from.z + 1f);
		Assert.True(level.control.fuelMeter < fuel);

		float health = level.health.health;
		ship.SendMessage("Hit", 20);
		Assert.Equal(health - 2f, level.health.health, 3);
		Host.Run(0.5f);
		Assert.Equal("HEALTH " + (int)(level.health.health * 10) + " / " + (int)(level.health.maxHealth * 10), level.meter.healthTexts[0].text);

		ship.SendMessage("DeathHit");
		Host.Run(0.1f);
		Assert.True(level.control.death);
		Assert.True(level.destruct.destroy);
		Host.Run(12f);
		Assert.True(level.black.death);
		Assert.Equal(1f, level.black.alpha);
	}
}
