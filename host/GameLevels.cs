// The scenes the host's start reaches, built as the Unity project's scenes would hold them: only the
// objects and components their scripts need, with blank placeholders for art. Public so that tests
// build them the same way.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The builders share two pieces of static state: the Skin that every window gets, and the scene
/// list that Make fills and Wake empties. Boot, MainMenu and InitializeArena each end with Wake, so
/// the objects of one scene are never left waiting for the next scene's Wake.
/// </summary>
public static class GameLevels
{
	// Points the player at data/ as its file URL; the player's own file there is an unlisted site.
	public static void SetPaths(string root, string prefsFile)
	{
		string data = "file://" + Path.Combine(root, "data");
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", data + "/Game.unity3d");
		// A null prefsFile leaves any UNITY_PREFS_FILE already in the environment unchanged.
		if (prefsFile != null) Environment.SetEnvironmentVariable("UNITY_PREFS_FILE", prefsFile);
	}

	public static string FindRoot()
	{
		// The loop walks up from the executable's folder to the first folder that holds Game.slnx.
		// GetDirectoryName returns null above the filesystem root, which ends the loop, and the
		// search then falls back to the current directory.
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (File.Exists(Path.Combine(dir, "Game.slnx"))) return dir;
		return Directory.GetCurrentDirectory();
	}

	// Starts the web-services stand-in and points the game's service settings at it.
	public static WebServices StartServices()
	{
		// A new random key is made for each run. The same string is handed to the services and
		// becomes Globals.privateServerData, from which Encryption hashes its AES key, so both
		// ends use the same key.
		string key = Guid.NewGuid().ToString();
		WebServices services = new WebServices(Path.Combine(FindRoot(), "stubs", "WebServices"), key);
		Globals.privateServerData = key;
		// Both service classes get the one address, and each appends its service names to it.
		NPlay_Services.WebServiceUrl = services.Url;
		QuameLia_Services.WebServiceUrl = services.Url;
		return services;
	}

	public static void RegisterLevels()
	{
		// Only these two scene names are registered. Boot is not registered, because Program calls
		// it directly as the first scene.
		Engine.Levels["MainMenu_NGUI"] = MainMenu;
		Engine.Levels["InitializeArena"] = InitializeArena;
	}

	/// <summary>
	/// MakeSkin runs once, when GameLevels is first used, and every scene shares the resulting skin
	/// object.
	/// </summary>
	public static GUISkin Skin = MakeSkin();

	// The menus' skin: its own tab and selected-button styles are padded as its buttons are.
	static GUISkin MakeSkin()
	{
		GUISkin skin = new GUISkin();
		foreach (string style in new[] { "tab", "tabselected", "buttonselected" })
			skin.GetStyle(style).padding = skin.button.padding;
		return skin;
	}

	// Scene objects are made inactive and woken together once their fields are set, as a scene load does.
	static List<GameObject> scene = new List<GameObject>();

	/// <summary>
	/// Only objects without a parent start inactive and are queued. A child follows its parent's
	/// active state, so it wakes with its root, or stays asleep under a parent that is never woken.
	/// </summary>
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		else { go.SetActive(false); scene.Add(go); }
		return go;
	}

	/// <summary>
	/// A shortcut that makes the object with Make and returns the single component added to it.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The queued roots are activated in the order they were made. The list is then cleared, so the
	/// next builder starts with an empty scene list.
	/// </summary>
	static void Wake()
	{
		foreach (GameObject go in scene) go.SetActive(true);
		scene.Clear();
	}

	static Texture2D Blank(int width, int height)
	{
		// The texture has no mipmaps, and no pixels are ever written to it here.
		return new Texture2D(width, height, TextureFormat.RGBA32, false);
	}

	// The first scene: asset streaming, the brand check, the splash and the console.
	public static void Boot()
	{
		// Each scene builds its own Console. Boot and MainMenu both make one with the same skin
		// and a 4x4 white box.
		Console console = Make("Console").AddComponent<Console>();
		console.guiSkin = Skin;
		console.whiteBox = Blank(4, 4);

		GameObject cache = Make("AssetCache");
		AssetCache assetCache = cache.AddComponent<AssetCache>();
		// The cache, the UseCache and the ArenaManager all sit on one object. cachingKeys is set
		// to an empty array rather than left unset.
		assetCache.useCache = cache.AddComponent<UseCache>();
		assetCache.useCache.cachingKeys = new string[0];
		assetCache.arenaManager = cache.AddComponent<ArenaManager>();

		Make("BrandManager").AddComponent<BrandManager>();
		Make("NPlayWeb").AddComponent<NPlayWeb>();
		Make("Kongregate").AddComponent<Kongregate>();
		Make("PlaytomicClient").AddComponent<PlaytomicClient>();

		GuiTaskbar taskbar = Add<GuiTaskbar>("GuiTaskbar");
		taskbar.guiSkin = Skin;
		// The chained assignment gives all five icons one shared 32x32 texture object.
		taskbar.iconEnterFullscreen = taskbar.iconExitFullscreen = taskbar.iconSfxOn = taskbar.iconSfxOff = taskbar.tooltipIcon = Blank(32, 32);

		GameObject splashObject = Make("Splash");
		splashObject.AddComponent<AudioSource>();
		GuiFader fader = splashObject.AddComponent<GuiFader>();
		fader.whiteTex = Blank(4, 4);
		Splash splash = splashObject.AddComponent<Splash>();
		splash.guiFader = fader;
		// The splash reuses the fader's white texture instead of making a second one.
		splash.whiteTex = fader.whiteTex;
		splash.nplayLogo = splash.protonLogo = splash.betaLogo = Blank(256, 128);
		splash.unityLogo = splash.photonLogo = Blank(64, 32);
		splash.nplayAudio = new AudioClip();
		splash.protonAudio = new AudioClip();
		// Nothing made above is active before this point, so every field is already set when the
		// components start.
		Wake();
	}

	// The main menu: its console and screenshot key, the panels and the IMGUI windows on them.
	public static void MainMenu()
	{
		Console console = Make("Console").AddComponent<Console>();
		console.guiSkin = Skin;
		console.whiteBox = Blank(4, 4);
		// The screenshot component sits on the menu's Console object, next to the console itself.
		console.gameObject.AddComponent<CaptureScreenshot>();

		Make("GuiPanels").AddComponent<GuiPanels>();
		// The MainCamera tag is what lets Camera.main find this camera.
		Add<CameraForGuiPanels>("Main Camera").gameObject.AddComponent<Camera>().tag = "MainCamera";
		Add<GuiBackground>("GuiBackground").backgroundImage = Blank(1024, 768);

		// MainMenu is a root, while the menu, the logo, the brand logo and more-maps are made as
		// its children, so they wake with it. GuiVersion holds a reference to this root.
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
		Add<GuiBrandLogo>("GuiBrandLogo", mainMenuParent.transform).gameObject.AddComponent<GUITexture>();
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

		// Issue 3 (options): the options window's tabs, and the receiver of the gameplay tab's Set* messages.
		GuiTabWindow tabWindow = options.gameObject.AddComponent<GuiTabWindow>();
		// The tab window, its three tabs and the controller all live on the options object.
		tabWindow.guiSkin = Skin;
		GuiGameplayOptionsTab gameplayTab = options.gameObject.AddComponent<GuiGameplayOptionsTab>();
		// The tab order is gameplay, then controls, then graphics.
		tabWindow.tabWindows = new List<BaseTabWindow> { gameplayTab, options.gameObject.AddComponent<GuiControlsTab>(), options.gameObject.AddComponent<GuiGraphicsTab>() };
		options.guiTabWindow = tabWindow;
		// The controller is wired to the same gameplay tab instance that is listed first in the
		// tabs.
		options.gameObject.AddComponent<GuiGameplayOptionsTabController>().guiGameplayOptions = gameplayTab;

		Add<GuiConnecting>("GuiConnecting").guiSkin = Skin;
		GuiToolTip toolTip = Add<GuiToolTip>("GuiToolTip");
		toolTip.guiSkin = Skin;
		toolTip.toolTipIcon = Blank(32, 32);
		// The browser is built before Wake, so its root objects are woken together with the rest
		// of the menu.
		ServerBrowser();
		Wake();
	}

	// The main menu's server browser (NGUI): the room list and its row pool, the table headers and
	// filters, the arena filter and the room details window. Rows are made from prefabs kept under
	// an inactive holder, so they never run themselves.
	static void ServerBrowser()
	{
		// This holder is made directly rather than through Make, so it is never queued or woken.
		// Everything made under it therefore stays inactive.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		GameObject row = Make("ServerRoomRow", prefabs.transform);
		row.AddComponent<BoxCollider>();
		row.AddComponent<UIDragPanelContents>();
		row.AddComponent<UIButtonMessage>().functionName = "OnClickRoom";
		// The row carries two UIButtonMessage components. The first keeps its default trigger, and
		// this second one fires only on a double click.
		UIButtonMessage doubleClick = row.AddComponent<UIButtonMessage>();
		doubleClick.functionName = "OnDoubleClickRoom";
		doubleClick.trigger = UIButtonMessage.Trigger.OnDoubleClick;
		// The header objects below are made with the same five column names.
		foreach (string column in new string[] { "1_ServerName", "2_PlayerCount", "3_MapName", "4_GameMode", "5_PingLimit" })
			Add<UILabel>(column, row.transform);
		row.AddComponent<ServerRoomRow>().selectedSprite = Add<UISprite>("Selected", row.transform);

		GameObject arenaRow = Make("ArenaFilterRow", prefabs.transform);
		arenaRow.AddComponent<BoxCollider>();
		arenaRow.AddComponent<UICheckbox>().startsChecked = false;
		arenaRow.AddComponent<UIDragPanelContents>();
		// The cast selects Material's Shader constructor for the null argument.
		Add<UITexture>("Thumbnail", arenaRow.transform).material = new Material((Shader)null);
		Add<UILabel>("Name", arenaRow.transform);
		ArenaFilterRow arenaFilterRow = arenaRow.AddComponent<ArenaFilterRow>();
		arenaFilterRow.notActiveSprite = Add<UISlicedSprite>("NotActive", arenaRow.transform);
		arenaFilterRow.tweenColor = Add<TweenColor>("Background", arenaRow.transform);
		arenaFilterRow.tweenColor.gameObject.AddComponent<UISlicedSprite>();
		// The colour tween is disabled, so it does not run until something enables it.
		arenaFilterRow.tweenColor.enabled = false;

		Transform browser = Make("ServerBrowser").transform;
		// The hierarchy built here is ServerBrowser/RoomList/Grid, with the draggable panel on
		// RoomList.
		GameObject grid = Make("Grid", Add<UIDraggablePanel>("RoomList", browser).transform);
		UIGrid roomGrid = grid.AddComponent<UIGrid>();
		// Rooms are stacked vertically in sorted order, each taking a 30-unit cell.
		roomGrid.arrangement = UIGrid.Arrangement.Vertical;
		roomGrid.cellHeight = 30;
		roomGrid.sorted = true;
		CreateRooms createRooms = grid.AddComponent<CreateRooms>();
		ServerRoomManager roomManager = grid.AddComponent<ServerRoomManager>();
		// The grid's parent is RoomList, so this is the draggable panel made on the line above.
		roomManager.draggablePanel = grid.transform.parent.GetComponent<UIDraggablePanel>();
		createRooms.roomRowManager = Add<RoomRowManager>("RoomRowManager", browser);
		createRooms.roomRowManager.rowPrefab = row;
		createRooms.roomRowManager.usedParent = grid.transform;
		// The row manager is given the grid as usedParent and its own transform as
		// availableParent.
		createRooms.roomRowManager.availableParent = createRooms.roomRowManager.transform;
		createRooms.loadingGroup = Make("Loading", browser);
		createRooms.totalPlayersOnlineLabel = Add<UILabel>("PlayersOnline", browser);

		// The entries come in pairs of object name and label text. The loop steps by two, so i=0
		// makes "1_ServerName" with the label "Server", giving five headers from ten entries.
		string[] headers = { "1_ServerName", "Server", "2_PlayerCount", "Players", "3_MapName", "Map", "4_GameMode", "Mode", "5_PingLimit", "Ping" };
		Transform headerRow = Make("Headers", browser).transform;
		for (int i = 0; i < headers.Length; i += 2)
		{
			UITableHeader header = Add<UITableHeader>(headers[i], headerRow);
			header.gameObject.AddComponent<BoxCollider>();
			// Header events go to the grid object, which holds CreateRooms and ServerRoomManager.
			header.eventReceiver = grid;
			header.headerLabel = Add<UILabel>("Label", header.transform);
			header.headerLabel.text = headers[i + 1];
			header.sortIndicator = Add<UISprite>("SortIndicator", header.transform);
		}
		foreach (string filter in new string[] { "Toggle_EmptyFilter", "Toggle_FullFilter" })
		{
			UICheckbox checkbox = Add<UICheckbox>(filter, browser);
			checkbox.gameObject.AddComponent<BoxCollider>();
			checkbox.startsChecked = false;
			checkbox.eventReceiver = grid;
			checkbox.functionName = "OnFilter";
			// Substring(7) drops "Toggle_", so the labels read "EmptyFilter" and "FullFilter".
			Add<UILabel>("Label", checkbox.transform).text = filter.Substring(7);
		}
		UIInput serverFilter = Add<UIInput>("ServerFilter", browser);
		serverFilter.gameObject.AddComponent<BoxCollider>();
		serverFilter.eventReceiver = grid;
		serverFilter.functionName = "OnServerFilterChanged";
		Add<UILabel>("Label", serverFilter.transform).text = "Server filter...";

		GameObject arenaGrid = Make("Grid", Add<UIDraggablePanel>("ArenaList", browser).transform);
		// The arena list gets its own object named Grid, under ArenaList, with 80-unit cells.
		arenaGrid.AddComponent<UIGrid>().cellHeight = 80;
		ArenaFilter arenaFilter = arenaGrid.AddComponent<ArenaFilter>();
		arenaFilter.serverRoomManager = roomManager;
		arenaFilter.arenaFilterRowPrefab = arenaRow;

		RoomDetailsWindow details = Add<RoomDetailsWindow>("RoomDetailsWindow", browser);
		// CreateRooms and ServerRoomManager share this one details window.
		createRooms.roomDetailsWindow = roomManager.roomDetailsWindow = details;
		details.roomName = Add<UILabel>("RoomName", details.transform);
		details.arenaPreviewImage = Add<UITexture>("ArenaPreview", details.transform);
		details.arenaPreviewImage.material = new Material((Shader)null);
		details.arenaProgressSlider = Add<UISlider>("ArenaProgress", details.transform);
		details.table = Add<UITable>("Table", details.transform);
		// The details table is laid out in two columns.
		details.table.columns = 2;
		GameObject join = Make("JoinButton", details.transform);
		join.AddComponent<BoxCollider>();
		UIButtonMessage joinMessage = join.AddComponent<UIButtonMessage>();
		// The join click is sent to the details window's object, not to the button itself.
		joinMessage.target = details.gameObject;
		joinMessage.functionName = "OnClickJoin";
		details.joinButtonLabel = Add<UILabel>("Label", join.transform);
		// The password group is the UIInput's own object.
		details.passwordGroup = Add<UIInput>("Password", details.transform).gameObject;
		details.invalidPasswordGroup = Make("InvalidPassword", details.transform);
		// Joining fades the menu out before the arena loads.
		GuiFader fader = Add<GuiFader>("GuiFader");
		// The fader is a root, so MainMenu's Wake activates it, and it starts fully transparent.
		fader.whiteTex = Blank(4, 4);
		fader.fadeAlpha = 0f;
	}

	// Loaded additively after the bundles: survives level loads and sets up each arena's triggers.
	public static void InitializeArena()
	{
		// This builder sets only the skin before waking the object.
		InitializeArena initializeArena = Make("InitializeArena").AddComponent<InitializeArena>();
		initializeArena.guiSkin = Skin;
		Wake();
	}
}
