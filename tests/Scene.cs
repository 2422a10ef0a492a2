using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part that the tests share: a fresh engine for each test, and objects made as a scene holds them.
public abstract class SceneTest : IDisposable
{
	protected SceneTest () { Host.Reset(); }

	// A script that threw, or a message that reached no one, fails the test.
	public void Dispose ()
	{
		string[] errors = Host.Errors.ToArray();
		Host.Reset();
		Assert.Empty(errors);
	}

	protected static GameObject Make (string name, Transform parent = null) { return Host.Make(name, parent); }

	protected static T Make<T> (string name, Transform parent = null) where T : Component
	{
		return Host.Add<T>(Host.Make(name, parent));
	}

	// Frames until the game asks for another scene (or the time runs out); the scene it asked for.
	protected static string RunUntilLevel (float seconds, float frame = 1f / 30f)
	{
		string start = Application.loadedLevelName;
		for (float t = 0f; t < seconds && Application.loadedLevelName == start; t += frame) Host.Step(frame);
		return Application.loadedLevelName;
	}
}
