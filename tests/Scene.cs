// Shared set-up of the tests: a fresh engine, the player's paths and the host's levels.
using System;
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
		SetStatic(typeof(BrandManager), "playerDomain", BrandManager.PlayerDomain.Uninitialized);
		SetStatic(typeof(BrandManager), "brand", string.Empty);
	}

	// The portal's own page, a listed site: the page never answers, so after a second the brand is NPlay/Guerra.
	public const string Portal = "http://www.portal.example/BeGone/Game.unity3d";

	// A player with a nickname boots on the portal's page until the main menu is up with its arenas.
	public static void BootOnPortal()
	{
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", Portal);
		PlayerPrefs.SetString("PlayerModel.nickname", "Shooter123");
		GameLevels.Boot();
		Assert.True(RunUntil(() => GameObject.Find("ServerBrowser") != null && ArenaManager.thumbnailsDownloaded, 20));
		Engine.Step();
	}

	public static void SetStatic(System.Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	// A non-public instance field, declared on the object's class or a base.
	public static T Field<T>(object o, string name)
	{
		System.Type t = o.GetType();
		while (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null) t = t.BaseType;
		return (T)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	public static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).gameObject.AddComponent<T>();
	}

	// Blank art: a texture of this size, a silent clip this long.
	public static Texture2D Tex(int w, int h) { return new Texture2D(w, h, TextureFormat.RGBA32, false); }

	public static AudioClip Sound(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false, false); }

	// An object made inactive, to be set up and then woken, as a scene load does.
	public static GameObject Inactive(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.SetActive(false);
		return go;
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

	// Runs frames in real time until the condition holds (HTTP replies come from another thread);
	// a pause of 16 ms a frame keeps game time at the wall clock's pace.
	public static bool Wait(System.Func<bool> done, double seconds = 10, int pause = 1)
	{
		System.DateTime end = System.DateTime.UtcNow.AddSeconds(seconds);
		while (!done() && System.DateTime.UtcNow < end) { Engine.Step(); System.Threading.Thread.Sleep(pause); }
		return done();
	}
}
