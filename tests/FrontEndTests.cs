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
		Host.Run(2.9f, 0.1f);
		Assert.Equal("first", Application.loadedLevelName);
		Host.Run(0.2f, 0.1f);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}
}
