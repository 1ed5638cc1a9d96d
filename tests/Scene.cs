// Shared set-up of the tests: a fresh engine, the player's paths and the host's levels.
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

	// Runs frames until the condition holds or the game time runs out; returns the condition.
	public static bool RunUntil(System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 1f / 60f) Engine.Step();
		return done();
	}
}
