// The main menu's server browser: server list and player counts, filters and sorting, room details and
// joining, and the arena catalogue with the set-up of an arena level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the main menu's server browser against two local relay servers started per instance,
/// after resetting engine and browser state and giving room ids a prefix unique to the instance.
/// Players fills rooms through bare LitePeer connections, which the browser then counts.
/// OpenBrowser clicks into the browser and waits out its refresh. Row, Labels, Shown and Details
/// read what the browser draws. Each check covers one part of the browser or the arena catalogue:
/// rows, per-server refresh, filters and sorting, room details and join, bans and full rooms, and
/// the catalogue with an arena level's set-up. Dispose disconnects every peer, stops the services
/// and restores the saved prefix.
/// </summary>
public class ServerBrowserTests : IDisposable
{
	/// <summary>
	/// Two relay servers on one host, told apart by port; per the assertions, Dock lists Harbour
	/// Brawl and Dock Demolition, and Warehouse lists Warehouse Rumble and Village Siege.
	/// </summary>
	const string Dock = "127.0.0.1:5055", Warehouse = "127.0.0.1:5056";
	/// <summary>
	/// Counts instances across the process, giving prefixes browser1, browser2 and so on.
	/// </summary>
	static int run;
	/// <summary>
	/// A field initializer runs before the constructor body, so this holds the prefix from before
	/// it is overwritten, and Dispose puts it back.
	/// </summary>
	readonly string prefix = Globals.roomNamePrefix;
	readonly WebServices services;
	/// <summary>
	/// Every peer Players opens, so Dispose can disconnect them and empty the rooms.
	/// </summary>
	readonly List<LitePeer> peers = new List<LitePeer>();

	public ServerBrowserTests()
	{
		Fresh();
		// Room names unique to this test, so the process-wide relay holds no room of another's.
		Globals.roomNamePrefix = "browser" + (++run);
		services = GameLevels.StartServices();
	}

	// The engine and the browser's state as at the player's start.
	static void Fresh()
	{
		Scene.Fresh();
		EventManagerFactory.Reset();
		ArenaManager.initialized = ArenaManager.thumbnailsDownloaded = false;
		ArenaFilter.currentArenaModel = null;
		CreateRooms.isRefreshing = false;
		GuiError.errorMessage = string.Empty;
	}

	public void Dispose()
	{
		foreach (LitePeer peer in peers) peer.Disconnect();
		services.Dispose();
		Globals.roomNamePrefix = prefix;
	}

	/// <summary>
	/// Ignores every callback, because a peer only has to occupy a place in a room.
	/// </summary>
	class Listener : IPhotonPeerListener
	{
		public void DebugReturn(DebugLevel level, string message) { }
		public void OnOperationResponse(OperationResponse operationResponse) { }
		public void OnStatusChanged(StatusCode statusCode) { }
		public void OnEvent(EventData eventData) { }
	}

	// Players already in a listed server's room, joined naming the lobby as the game's client does.
	void Players(string address, string room, int count)
	{
		// One connection per player, so count peers add count to the room's player number.
		for (int i = 0; i < count; i++)
		{
			LitePeer peer = new LitePeer(new Listener(), ConnectionProtocol.Udp);
			peer.Connect(address, "BeGoneServer");
			peer.Service();
			Dictionary<byte, object> join = new Dictionary<byte, object>();
			// Same id form as PhotonClient.roomName after a join: prefix, underscore, then the
			// listed room name.
			join[LiteOpKey.GameId] = Globals.roomNamePrefix + "_" + room;
			join[LiteOpKey.LobbyId] = "BeGone_lobby";
			// OpCustom reports only whether the operation could be queued, not whether the join
			// succeeded.
			Assert.True(peer.OpCustom(LiteOpCode.Join, join, true));
			peers.Add(peer);
		}
	}

	// Through the main menu's "Find an Online Game" button; returns once the refresh is over.
	static void OpenBrowser()
	{
		Scene.BootOnPortal();
		Engine.Click("Find an Online Game");
		Engine.Step();
		// Checked one frame after the click so that a browser that never starts refreshing fails
		// here, instead of passing the wait below at once.
		Assert.True(CreateRooms.isRefreshing);
		Assert.True(Scene.Wait(() => !CreateRooms.isRefreshing));
		Engine.Step();
	}


	static GameObject Grid { get { return GameObject.Find("ServerBrowser/RoomList/Grid"); } }

	static ServerRoomRow Row(string server)
	{
		// Includes inactive rows, so a row hidden by a filter is still found; Single throws when
		// no row, or more than one, has that server name.
		return Grid.GetComponentsInChildren<ServerRoomRow>(true).Single(r => r.serverRoom.serverInfo.name == server);
	}

	static string[] Labels(Component c)
	{
		return c.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
	}

	// The servers shown, top to bottom.
	static string[] Shown()
	{
		// Only active rows, sorted by descending local y because rows stack downward: a row at 0
		// comes before one at -30.
		return Grid.GetComponentsInChildren<ServerRoomRow>().OrderBy(r => -r.transform.localPosition.y).Select(r => r.serverRoom.serverInfo.name).ToArray();
	}

	/// <summary>
	/// Two frames so the click's effects have run before the caller checks anything.
	/// </summary>
	static void Click(string text)
	{
		Engine.Click(text);
		Engine.Step();
		Engine.Step();
	}

	/// <summary>
	/// Null while no room details window exists.
	/// </summary>
	static RoomDetailsWindow Details { get { return (RoomDetailsWindow)UnityEngine.Object.FindObjectOfType(typeof(RoomDetailsWindow)); } }

	[Fact]
	public void Server_list()
	{
		Players(Dock, "Eliminate_1_Dock", 3);
		Players(Warehouse, "Eliminate_3_Warehouse", 2);
		OpenBrowser();

		// 3 servers listed across both hosts plus Village Siege: 4 rows, inactive ones included.
		Assert.Equal(4, Grid.GetComponentsInChildren<ServerRoomRow>(true).Length);
		// The pool grew by a hundred rows; the rest wait under the row manager.
		Assert.Equal(96, GameObject.Find("ServerBrowser/RoomRowManager").transform.childCount);
		// Label order is name, players/max, map, game mode, ping limit.
		Assert.Equal(new[] { "Harbour Brawl", "3/16", "Dock", "Elimination", "No Limit" }, Labels(Row("Harbour Brawl")));
		Assert.Equal(new[] { "Dock Demolition", "0/16", "Dock", "Sabotage", "250" }, Labels(Row("Dock Demolition")));
		Assert.Equal(new[] { "Warehouse Rumble", "2/24", "Warehouse", "Elimination", "No Limit" }, Labels(Row("Warehouse Rumble")));
		// 3 on Dock plus 2 on Warehouse gives 5.
		Assert.Contains("Players Online: 5", Engine.Drawn);
		Assert.Null(GameObject.Find("Lobby Handler"));
		Assert.False(GameObject.Find("ServerBrowser").transform.Find("Loading").gameObject.activeSelf);
	}

	[Fact]
	public void Refreshing_one_server_updates_its_rows_only_and_leaving_the_browser_stops_refreshing()
	{
		Players(Warehouse, "Eliminate_3_Warehouse", 2);
		OpenBrowser();
		// This third player joins after the browser's first count.
		Players(Warehouse, "Eliminate_3_Warehouse", 1);

		new LocalEventRefreshServer(Warehouse);
		Assert.True(Scene.Wait(() => !CreateRooms.isRefreshing));
		Assert.Equal("3/24", Labels(Row("Warehouse Rumble"))[1]);
		// The total stays at the 2 counted on opening: a one-server refresh updates that server's
		// rows but not the online count.
		Assert.Contains("Players Online: 2", Engine.Drawn);

		new LocalEventRefreshServer(Dock);
		Engine.Step();
		// The lobby handler exists only while a refresh runs, and leaving for the main menu
		// removes it mid-refresh.
		Assert.NotNull(GameObject.Find("Lobby Handler"));
		GuiPanels.SetActivePanel(GuiPanels.Panel.MainMenu);
		Engine.Step();
		Assert.False(CreateRooms.isRefreshing);
		Assert.Null(GameObject.Find("Lobby Handler"));
	}

	[Fact]
	public void Filter_and_sort()
	{
		Players(Dock, "Eliminate_1_Dock", 3);
		OpenBrowser();
		// One filter row for each catalogue arena: Dock, Warehouse, Village.
		Assert.Equal(3, GameObject.Find("ServerBrowser/ArenaList/Grid").GetComponentsInChildren<ArenaFilterRow>().Length);
		// The first arena of the catalogue is selected at first.
		Assert.Equal(new[] { "Dock Demolition", "Harbour Brawl" }, Shown().OrderBy(s => s));

		Click("Warehouse");
		Assert.Equal(new[] { "Warehouse Rumble" }, Shown());
		Click("Dock");

		// First click sorts ascending by players: Dock Demolition (0) above Harbour Brawl (3),
		// which is pushed down one 30-unit row.
		Click("Players");
		Assert.Equal(new[] { "Dock Demolition", "Harbour Brawl" }, Shown());
		Assert.Equal(new Vector3(0, -30, 0), Row("Harbour Brawl").transform.localPosition);
		// A second click on the same header reverses the order.
		Click("Players");
		Assert.Equal(new[] { "Harbour Brawl", "Dock Demolition" }, Shown());

		Grid.SendMessage("OnGameModeFilter", "Sabotage");
		Assert.Equal(new[] { "Dock Demolition" }, Shown());
		Grid.SendMessage("OnGameModeFilter", "All game modes");
		// Dock Demolition has a 250 ping limit, so only Harbour Brawl ("No Limit") stays.
		Grid.SendMessage("OnPingFilter", "No ping limit");
		Assert.Equal(new[] { "Harbour Brawl" }, Shown());
		Grid.SendMessage("OnPingFilter", "All ping limits");
		// Both Dock rooms report location "Unkown", so a named location leaves nothing.
		Grid.SendMessage("OnLocationFilter", "Atlanta/USA");
		Assert.Empty(Shown());
		Grid.SendMessage("OnLocationFilter", "All locations");

		Click("Server filter...");
		// The newline submits, and the match ignores case: "demo" keeps Dock Demolition.
		Engine.Type("demo\n");
		Engine.Step();
		Engine.Step();
		Assert.Equal(new[] { "Dock Demolition" }, Shown());
		// The text filter still holds, so only the 0/16 Dock Demolition row was shown, and after
		// this click none is.
		Click("EmptyFilter");
		Assert.Empty(Shown());
	}

	[Fact]
	public void Room_details_and_join()
	{
		Players(Dock, "Eliminate_1_Dock", 3);
		// A level's delegate builds its scene; the "Dock level" object marks that the level was
		// loaded.
		Engine.Levels["Dock"] = delegate { new GameObject("Dock level"); };
		OpenBrowser();

		Click("Harbour Brawl");
		Assert.Equal("Harbour Brawl", Details.roomName.text);
		// Sorted by object name with ordinal comparison, so caption and value labels come out in a
		// fixed order.
		Assert.Equal(new[] { "Map:", "Dock", "Players:", "3/16", "Game Mode:", "Elimination", "Ping Limit:", "No Limit", "Location:", "Unkown" },
			Details.table.GetComponentsInChildren<UILabel>().OrderBy(l => l.name, StringComparer.Ordinal).Select(l => l.text));
		ArenaModel dock = ArenaManager.GetArenaByName("Dock");
		Assert.Same(dock.preview, Details.arenaPreviewImage.material.mainTexture);
		// The Join label appears only once the arena has streamed, and the progress slider then
		// reads 1.
		Assert.True(Scene.RunUntil(() => Details.joinButtonLabel.text == "Join", 10));
		Assert.Equal(1f, Details.arenaProgressSlider.sliderValue);

		Click("Join");
		Assert.True(Scene.RunUntil(() => GuiPanels.isPanelActive(GuiPanels.Panel.JoiningGame), 5));
		Assert.Equal(Globals.roomNamePrefix + "_Eliminate_1_Dock", PhotonClient.roomName);
		Assert.Equal(Dock, PhotonClient.serverAddress);
		// Taken from the room id "Eliminate_1_Dock".
		Assert.Equal(GameModeManager.GameMode.Eliminate, Globals.curGameMode);
		Assert.Equal("Harbour Brawl", Globals.BestServer.serverInfo.name);
		Assert.True(Scene.RunUntil(() => GameObject.Find("Dock level") != null, 3));
		// The screen has faded out for the level change.
		Assert.True(GuiFader.instance.fadeAlpha > 0.9f);

		// A shared bundle that did not arrive keeps the room downloading: Join does nothing.
		string data = Path.Combine(Path.GetTempPath(), "data" + Guid.NewGuid().ToString("N"));
		// Copies the whole data tree, mapping each path by swapping the data root for the temp
		// folder.
		foreach (string file in Directory.GetFiles(Scene.Data, "*", SearchOption.AllDirectories))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(Scene.Data, data)));
			File.Copy(file, file.Replace(Scene.Data, data));
		}
		File.Delete(Path.Combine(data, "Common", "Weapons.asset"));
		// Clears ArenaManager.initialized among the rest, so the browser reads the catalogue again
		// from the new data path.
		Fresh();
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", new Uri(data).AbsoluteUri);
		OpenBrowser();
		Directory.Delete(data, true);
		Click("Harbour Brawl");
		// The arena counts as loaded, yet with the shared Weapons asset missing its button stays
		// on "Downloading...".
		Assert.True(Scene.RunUntil(() => ArenaManager.GetArenaByName("Dock").isLoaded, 10));
		Engine.Step();
		Assert.Equal("Downloading...", Details.joinButtonLabel.text);
		Click("Downloading...");
		Engine.Run(2);
		Assert.Null(GameObject.Find("Dock level"));
	}

	[Fact]
	public void A_banned_or_full_room_is_refused_and_an_expired_ban_is_dropped()
	{
		// 11 players now, and one more joins later, during the join.
		Players(Warehouse, "Sabotage_4_Village", 11);
		// Ban keys are "ban_" plus the full room id; each value is a UTC expiry time in round-trip
		// ("o") form.
		string ban = "ban_" + Globals.roomNamePrefix + "_Eliminate_1_Dock", expired = "ban_" + Globals.roomNamePrefix + "_Sabotage_2_Dock";
		PlayerPrefs.SetString(ban, DateTime.UtcNow.AddHours(1).ToString("o"));
		PlayerPrefs.SetString(expired, DateTime.UtcNow.AddHours(-1).ToString("o"));
		// A marker for checking that a refused join never sets the room name.
		PhotonClient.roomName = "none";
		Engine.Levels["Dock"] = delegate { new GameObject("Dock level"); };
		OpenBrowser();
		// Every arena must have loaded, so no Join button reads "Downloading...".
		Assert.True(Scene.RunUntil(() => ArenaManager.GetArenas().TrueForAll(a => a.isLoaded), 10));

		Click("Harbour Brawl");
		Click("Join");
		Engine.Step();
		Assert.Equal("Kicked", Details.joinButtonLabel.text);

		// The room fills up while the join refreshes its count.
		Click("Village");
		Click("Village Siege");
		Assert.Equal("Join", Details.joinButtonLabel.text);
		// Only one frame, unlike Click, so the extra player arrives while the join is still
		// refreshing the count.
		Engine.Click("Join");
		Engine.Step();
		Players(Warehouse, "Sabotage_4_Village", 1);
		Assert.True(Scene.RunUntil(() => Details.joinButtonLabel.text == "Full", 5));
		Engine.Run(1);
		Assert.Equal("none", PhotonClient.roomName);
		Assert.False(GuiPanels.isPanelActive(GuiPanels.Panel.JoiningGame));
		// A refused join leaves an active ban in place.
		Assert.True(PlayerPrefs.HasKey(ban));

		Click("Dock");
		Click("Dock Demolition");
		Click("Join");
		Assert.True(Scene.RunUntil(() => GameObject.Find("Dock level") != null, 5));
		// Joining the room with the expired ban deletes that ban.
		Assert.False(PlayerPrefs.HasKey(expired));
		Assert.Equal(Globals.roomNamePrefix + "_Sabotage_2_Dock", PhotonClient.roomName);
	}

	[Fact]
	public void Arena_catalogue_and_arena_setup()
	{
		Scene.BootOnPortal();
		Assert.True(Scene.RunUntil(() => ArenaManager.GetArenas().TrueForAll(a => a.isLoaded), 10));
		List<ArenaModel> arenas = ArenaManager.GetArenas();
		// Catalogue order is kept.
		Assert.Equal(new[] { "Dock", "Warehouse", "Village" }, arenas.Select(a => a.name));
		ArenaModel dock = arenas[0];
		Assert.Equal("Dock", dock.levelName);
		Assert.Equal(new[] { "Sabotage", "Eliminate" }, dock.customCycles.Single().items.Select(i => i.id));
		Assert.True(dock.platforms.windows && !dock.platforms.android && dock.supportsBots);
		Assert.NotNull(dock.preview);
		Assert.NotNull(dock.arenaAsset);
		// 1 means the arena has fully streamed.
		Assert.Equal(1f, ArenaManager.GetStreamProgressForArena(dock));

		// The arena level's required elements, and the prefabs InitializeArena spawns into it.
		Globals.curGameMode = GameModeManager.GameMode.Sabotage;
		// The InitializeArena in the booted portal scene, which handles the level loaded below.
		InitializeArena init = (InitializeArena)UnityEngine.Object.FindObjectOfType(typeof(InitializeArena));
		GameObject assets = Scene.Inactive("Assets");
		init.requiredEntitiesPrefab = Scene.Child(assets.transform, "RequiredEntities");
		init.sabotageSpotUsagePrefab = Scene.Child(assets.transform, "SabotageSpotUsage");
		init.sabotageSpotExplosionPrefab = Scene.Child(assets.transform, "SabotageSpotExplosion");
		// Keeps the prefab holder alive through LoadLevel.
		UnityEngine.Object.DontDestroyOnLoad(assets);
		Engine.Levels["TestArena"] = delegate
		{
			Transform elements = new GameObject("__RequiredGameElements").transform;
			Scene.Child(Scene.Child(elements, "BuyZones"), "BuyZone Militia");
			Scene.Child(elements.Find("BuyZones"), "BuyZone SWAT");
			foreach (string group in new[] { "AmmoSupplies/Supply", "SabotageSpots/Spot A", "SabotageSpots/Spot B" })
			{
				string[] path = group.Split('/');
				// Reuses a group that already exists, so Spot A and Spot B both sit under one
				// SabotageSpots.
				Transform spot = Scene.Child(elements.Find(path[0]) ?? Scene.Child(elements, path[0]), path[1]);
				foreach (string part in new[] { "TriggerArea", "ToolTipLocation", "SabotageSpotUsageLocation" }) Scene.Child(spot, part);
			}
		};
		Application.LoadLevel("TestArena");
		Engine.Step();
		Engine.Step();

		Transform level = GameObject.Find("__RequiredGameElements").transform;
		// Each buy zone's team follows its object name.
		Assert.Equal(GameLogicTeam.Team.Militia, level.Find("BuyZones/BuyZone Militia").GetComponent<BuyZone>().team);
		Assert.Equal(GameLogicTeam.Team.SWAT, level.Find("BuyZones/BuyZone SWAT").GetComponent<BuyZone>().team);
		AmmoSupply supply = level.Find("AmmoSupplies/Supply/TriggerArea").GetComponent<AmmoSupply>();
		Assert.Same(level.Find("AmmoSupplies/Supply/ToolTipLocation"), supply.toolTipLocation);
		SabotageSpot b = level.Find("SabotageSpots/Spot B/TriggerArea").GetComponent<SabotageSpot>();
		// Spot B, the second spot built, gets id 2.
		Assert.Equal(2, b.uniqueSabotageSpotID);
		Assert.Same(init.sabotageSpotExplosionPrefab, b.explosionPrefab);
		Assert.Same(level.Find("SabotageSpots/Spot B/SabotageSpotUsageLocation"), b.sabotageSpotUsageLocation);
		Assert.NotNull(GameObject.Find("RequiredEntities(Clone)"));
	}


	[Fact]
	public void The_catalogue_keeps_arenas_of_this_domain_and_reads_platforms_and_cycles()
	{
		string folder = Path.Combine(Path.GetTempPath(), "arenas" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "Properties"));
		// "Kept" matches the player's domain; "Everywhere" lists "all"; "Elsewhere" matches
		// neither and must be dropped.
		File.WriteAllText(Path.Combine(folder, "Properties", "Arenas.json"), @"[
			{""name"": ""Kept"", ""internalName"": ""K"", ""domains"": [""portal.example""], ""brands"": null, ""thumb"": [64, 36],
				""host_conditions"": {""min_level"": 2, ""platforms"": [""Windows"", ""BeOS""]}, ""custom_cycles"": []},
			{""name"": ""Everywhere"", ""domains"": [""kongregate.com"", ""all""], ""custom_cycles"": [{""name"": ""c"", ""items"": [
				{""id"": ""Sabotage"", ""schedule"": ""always"", ""host_conditions"": {""max_level"": 9, ""platforms"": [""ios""]}}]}]},
			{""name"": ""Elsewhere"", ""domains"": [""kongregate.com""]}]");
		// The player's file URL is "localhost", which the catalogue reads as portal.example.
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", new Uri(folder).AbsoluteUri);
		ArenaManager manager = new GameObject("ArenaManager").AddComponent<ArenaManager>();
		Engine.Step();
		// The extra frame lets the new component run its start-up before Initialize runs as a
		// coroutine.
		manager.StartCoroutine(manager.Initialize());
		bool read = Scene.RunUntil(() => ArenaManager.initialized, 5);
		// The folder is deleted before any assertion can throw, so a failed read still cleans up.
		Directory.Delete(folder, true);

		Assert.True(read);
		Assert.Equal(new[] { "Kept", "Everywhere" }, ArenaManager.GetArenas().Select(a => a.name));
		// Looked up by internal name, not display name.
		ArenaModel kept = ArenaManager.GetArenaByName("K");
		Assert.Equal(new[] { 64, 36 }, kept.thumb);
		Assert.Equal(2, kept.minLevel);
		// "BeOS" sets no flag; only Windows is true.
		Assert.True(kept.platforms.windows && !kept.platforms.osx && !kept.platforms.linux);
		// An empty custom_cycles list is read as null.
		Assert.Null(kept.customCycles);
		ArenaModel.Cycle.Item item = ArenaManager.GetArenas()[1].customCycles[0].items.Single();
		Assert.Equal(9, item.maxLevel);
		Assert.True(item.platforms.ios && !item.platforms.windows);
		// A null arena yields 0 progress instead of an error.
		Assert.Equal(0f, ArenaManager.GetStreamProgressForArena(null));
	}
}
