using System;
using System.Reflection;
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
		Assert.True(errors.Length == 0, errors.Length + " errors, the first: " + (errors.Length > 0 ? errors[0] : ""));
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

	// As a scene wires a script: each public reference left empty gets an object of its own, named after the
	// field, each empty array n of them. The game's own scripts are left to the test to wire.
	protected static T Wire<T> (T script, int n = 6) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			object v = f.GetValue(script);
			Type t = f.FieldType;
			if (t.IsArray && (v == null || ((Array)v).Length == 0)) {
				Array a = Array.CreateInstance(t.GetElementType(), n);
				for (int i = 0; i < n; i++) a.SetValue(Part(t.GetElementType(), f.Name + i), i);
				f.SetValue(script, a);
			}
			else if (v == null || (v is UnityEngine.Object && !(UnityEngine.Object)v)) f.SetValue(script, Part(t, f.Name));
		}
		return script;
	}

	static object Part (Type t, string name)
	{
		if (t == typeof(string)) return name;
		if (t.IsValueType) return Activator.CreateInstance(t);
		if (t == typeof(GameObject)) return Make(name);
		if (t == typeof(Material) || t == typeof(Texture)) return Activator.CreateInstance(t);
		if (t == typeof(Texture2D)) return new Texture2D(100, 100, TextureFormat.ARGB32, false);
		if (t == typeof(AudioClip)) return Host.Clip(1f);
		if (!typeof(Component).IsAssignableFrom(t) || typeof(MonoBehaviour).IsAssignableFrom(t)) return null;
		GameObject go = Make(name);
		return t == typeof(Transform) ? go.transform : (object)typeof(Host).GetMethod("Add").MakeGenericMethod(t).Invoke(null, new object[] { go });
	}
}
