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
}
