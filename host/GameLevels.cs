// The scenes the host's start reaches, built as the Unity project's scenes would hold them: only the
// objects and components their scripts need, with blank placeholders for art. Public so that tests
// build them the same way.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameLevels
{
	// Points the player at data/ as its file URL; the player's own file there is an unlisted site.
	public static void SetPaths(string root, string prefsFile)
	{
		string data = "file://" + Path.Combine(root, "data");
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", data + "/Game.unity3d");
		if (prefsFile != null) Environment.SetEnvironmentVariable("UNITY_PREFS_FILE", prefsFile);
	}

	public static string FindRoot()
	{
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (File.Exists(Path.Combine(dir, "Game.slnx"))) return dir;
		return Directory.GetCurrentDirectory();
	}

	// Starts the web-services stand-in and points the game's service settings at it.
	public static WebServices StartServices()
	{
		string key = Guid.NewGuid().ToString();
		WebServices services = new WebServices(Path.Combine(FindRoot(), "stubs", "WebServices"), key);
		Globals.privateServerData = key;
		NPlay_Services.WebServiceUrl = services.Url;
		QuameLia_Services.WebServiceUrl = services.Url;
		return services;
	}

	public static void RegisterLevels()
	{
		Engine.Levels["MainMenu_NGUI"] = MainMenu;
		Engine.Levels["InitializeArena"] = InitializeArena;
	}

	public static GUISkin Skin = new GUISkin();

	// Scene objects are made inactive and woken together once their fields are set, as a scene load does.
	static List<GameObject> scene = new List<GameObject>();

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		else { go.SetActive(false); scene.Add(go); }
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static void Wake()
	{
		foreach (GameObject go in scene) go.SetActive(true);
		scene.Clear();
	}

	static Texture2D Blank(int width, int height)
	{
		return new Texture2D(width, height, TextureFormat.RGBA32, false);
	}

	// The first scene: asset streaming, the brand check, the splash and the console.
	public static void Boot()
	{
		Console console = Make("Console").AddComponent<Console>();
		console.guiSkin = Skin;
		console.whiteBox = Blank(4, 4);

		GameObject cache = Make("AssetCache");
		AssetCache assetCache = cache.AddComponent<AssetCache>();
		assetCache.useCache = cache.AddComponent<UseCache>();
		assetCache.useCache.cachingKeys = new string[0];
		assetCache.arenaManager = cache.AddComponent<ArenaManager>();

		Make("BrandManager").AddComponent<BrandManager>();
		Make("NPlayWeb").AddComponent<NPlayWeb>();
		Make("Kongregate").AddComponent<Kongregate>();
		Make("PlaytomicClient").AddComponent<PlaytomicClient>();

		GuiTaskbar taskbar = Add<GuiTaskbar>("GuiTaskbar");
		taskbar.guiSkin = Skin;
		taskbar.iconEnterFullscreen = taskbar.iconExitFullscreen = taskbar.iconSfxOn = taskbar.iconSfxOff = taskbar.tooltipIcon = Blank(32, 32);

		GameObject splashObject = Make("Splash");
		splashObject.AddComponent<AudioSource>();
		GuiFader fader = splashObject.AddComponent<GuiFader>();
		fader.whiteTex = Blank(4, 4);
		Splash splash = splashObject.AddComponent<Splash>();
		splash.guiFader = fader;
		splash.whiteTex = fader.whiteTex;
		splash.nplayLogo = splash.protonLogo = splash.betaLogo = Blank(256, 128);
		splash.unityLogo = splash.photonLogo = Blank(64, 32);
		splash.nplayAudio = new AudioClip();
		splash.protonAudio = new AudioClip();
		Wake();
	}

	// The main menu: the panels and the IMGUI windows on them.
	public static void MainMenu()
	{
		Make("GuiPanels").AddComponent<GuiPanels>();
		Add<CameraForGuiPanels>("Main Camera").gameObject.AddComponent<Camera>().tag = "MainCamera";
		Add<GuiBackground>("GuiBackground").backgroundImage = Blank(1024, 768);

		GameObject mainMenuParent = Make("MainMenu");
		GuiVersion version = Add<GuiVersion>("GuiVersion");
		version.guiSkin = Skin;
		version.mainMenuParentGO = mainMenuParent;
		version.versionIcon = Blank(32, 32);

		GuiMainMenu mainMenu = Add<GuiMainMenu>("GuiMainMenu", mainMenuParent.transform);
		mainMenu.guiSkin = Skin;
		mainMenu.guiVersion = version;
		mainMenu.buttonClickAudio = new AudioClip();
		mainMenu.gameObject.AddComponent<AudioSource>();
		GuiLogo logo = Add<GuiLogo>("GuiLogo", mainMenuParent.transform);
		logo.logoTexture = Blank(512, 128);
		Add<GuiBrandLogo>("GuiBrandLogo", mainMenuParent.transform);
		Add<GuiMoreMaps>("GuiMoreMaps", mainMenuParent.transform);

		GuiError error = Add<GuiError>("GuiError");
		error.guiSkin = Skin;
		error.errorIcon = Blank(32, 32);
		error.buttonClickAudio = new AudioClip();
		error.gameObject.AddComponent<AudioSource>();

		GuiProfile profile = Add<GuiProfile>("GuiProfile");
		profile.guiSkin = Skin;
		profile.buttonClickAudio = new AudioClip();
		profile.gameObject.AddComponent<AudioSource>();

		GuiOptions options = Add<GuiOptions>("GuiOptions");
		options.guiSkin = Skin;
		options.buttonClickAudio = new AudioClip();
		options.gameObject.AddComponent<AudioSource>();

		Add<GuiConnecting>("GuiConnecting").guiSkin = Skin;
		GuiToolTip toolTip = Add<GuiToolTip>("GuiToolTip");
		toolTip.guiSkin = Skin;
		toolTip.toolTipIcon = Blank(32, 32);
		Wake();
	}

	// Loaded additively after the bundles: survives level loads and sets up each arena's triggers.
	public static void InitializeArena()
	{
		InitializeArena initializeArena = Make("InitializeArena").AddComponent<InitializeArena>();
		initializeArena.guiSkin = Skin;
		Wake();
	}
}
