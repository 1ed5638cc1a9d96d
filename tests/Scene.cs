// Shared set-up of the tests: a fresh engine, the player's paths and the host's levels.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	public static readonly string Root = GameLevels.FindRoot();
	public static readonly string Data = Path.Combine(Root, "data");

	// Destroys every object, clears time, input and prefs, and points the player at data/.
	public static void Fresh()
	{
		Engine.Reset();
		GameLevels.SetPaths(Root, null);
		GameLevels.RegisterLevels();
		// The brand is undetected again, as at the player's start.
		typeof(BrandManager).GetField("playerDomain", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, BrandManager.PlayerDomain.Uninitialized);
		typeof(BrandManager).GetField("brand", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
	}

	// Holds a key for one frame, then releases it for one.
	public static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}

	// The event manager keeps its listeners weakly: these stay referenced.
	static readonly List<object> listeners = new List<object>();

	// The events of type T that the manager (the global one by default) dispatches from now on.
	public static List<T> Heard<T>(EventManager manager = null) where T : LocalEvent
	{
		List<T> heard = new List<T>();
		EventManager.CallbackFunction<T> listener = heard.Add;
		listeners.Add(listener);
		(manager ?? EventManagerFactory.GetEventManager()).AddListener<T>(listener);
		return heard;
	}

	// Runs frames until the condition holds or the game time runs out; returns the condition.
	public static bool RunUntil(System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 1f / 60f) Engine.Step();
		return done();
	}
}
