/*
 * Checks in-room play through the Arena helpers: the local client joins a named room, and
 * Arena.Remote stands in for other players, sending and receiving events by numeric code (101
 * player info, 108 chat, 116 ping, and so on, as the assertions pair them). Scene.Heard collects
 * events dispatched on an event manager, while Got and Received read what a remote was sent.
 * Covered are joining and leaving, falls back to the menu with an error, chat in both directions
 * and its silencing, events the client drops, master choice, the ping check, and team choice with
 * spawning. Dispose clears the error message and removes every remote.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SessionTests : System.IDisposable
{
	// Leaves no error for the next test's menu, and no remote in a room.
	public void Dispose()
	{
		GuiError.errorMessage = string.Empty;
		Arena.Remote.LeaveAll();
	}


	/// <summary>
	/// The manager without a player id; per-player managers come from GetEventManager(playerId).
	/// </summary>
	static EventManager Global { get { return EventManagerFactory.GetEventManager(); } }

	[Fact]
	public void Join_a_room()
	{
		Globals.nickname = "Local";
		NetworkPlayer local = Arena.Join("Join");
		Assert.NotNull(local);
		Assert.True(Application.runInBackground);
		Assert.Equal(local.playerId, PhotonHelper.LocalPlayerId);
		List<EventPlayerLeft> left = Scene.Heard<EventPlayerLeft>(Global);

		Arena.Remote remote = new Arena.Remote();
		// Team -1 is no team yet, as the local player's teamId shows before a choice is accepted.
		remote.SendPlayerInfo("Remote", -1);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(remote.Id) != null && PhotonHelper.GetPlayer(remote.Id).playerName == "Remote", 2));
		// The local player answers a newcomer with its own info, its name under key 0.
		Assert.Equal("Local", (string)remote.Got(101)[0][(byte)0]);
		// The local player joined first and is master.
		Assert.Same(local, PhotonHelper.GetMasterPlayer());
		Assert.NotNull(GameObject.Find("Player " + remote.Id));

		// The ping goes out with the info, then every 10 s.
		int pings = remote.Got(116).Count;
		Assert.True(pings > 0);
		// 11 s allows one 10 s ping period plus a margin.
		Assert.True(Arena.RunUntil(() => remote.Got(116).Count > pings, 11));

		remote.Leave();
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(remote.Id) == null, 1));
		Engine.Step();
		// The leave event carries the player's name, and the body is removed.
		Assert.Equal("Remote", left[0].name);
		Assert.Null(GameObject.Find("Player " + remote.Id));
		Assert.Single(PhotonHelper.GetPlayers());
	}

	[Fact]
	public void Join_fails_back_to_the_menu_on_tampered_data_a_full_server_and_a_lost_connection()
	{
		Arena.Setup();
		// A hash that does not match the weapons data makes the join fail with the fatal error
		// below.
		Arena.RequiredEntities.Find("PhotonClient").GetComponent<PhotonClient>().weaponsJsonHash = "0";
		Arena.Target(Arena.Listed("Tampered", GameModeManager.GameMode.Eliminate, 0));
		GuiError.errorMessage = string.Empty;
		Application.LoadLevel(Arena.LevelName);
		Assert.True(Arena.RunUntil(() => GameObject.Find("GuiPanels") != null, 2));
		Assert.Equal("An fatal error occured while playing the game", GuiError.errorMessage);

		Arena.Load("Full");
		List<Arena.Remote> others = new List<Arena.Remote>();
		// 24 others fill the room ahead of the local join.
		for (int i = 0; i < 24; i++) others.Add(new Arena.Remote());
		Assert.True(Arena.RunUntil(() => GameObject.Find("GuiPanels") != null, 5));
		Assert.StartsWith("Sorry, the server is full.", GuiError.errorMessage);
		foreach (Arena.Remote r in others) r.Leave();

		Arena.Join("Lost");
		GuiError.errorMessage = string.Empty;
		// A timeout reported straight to the client takes it back to the menu.
		Arena.Entities.GetComponentInChildren<PhotonClient>().OnStatusChanged(ExitGames.Client.Photon.StatusCode.TimeoutDisconnect);
		Assert.True(Arena.RunUntil(() => GameObject.Find("GuiPanels") != null, 1));
		Assert.StartsWith("Problem connecting with the game server.", GuiError.errorMessage);
	}

	[Fact]
	public void Events_both_ways()
	{
		NetworkPlayer local = Arena.Join("Events");
		Arena.Remote remote = Arena.Remote.Player("Remote", 1);
		List<EventChatMessage> chat = Scene.Heard<EventChatMessage>(Global);

		new EventChatMessage(local.playerId, "hello there", false);
		Assert.True(Arena.RunUntil(() => remote.Got(108).Count > 0, 1));
		Assert.Equal("hello there", (string)remote.Got(108)[0][(byte)0]);

		// A remote chat is silenced for 10 s after joining, then heard, then silenced 1.5 s.
		EventChatMessage message = Arena.Remote.Make<EventChatMessage>();
		message.message = "too soon";
		remote.Send(108, message);
		Engine.Run(10);
		message.message = "hi";
		remote.Send(108, message);
		message.message = "flood";
		remote.Send(108, message);
		Arena.Run(0.5f);
		// "hello there" and "hi": "too soon" fell inside the first 10 s and "flood" inside the 1.5
		// s after "hi".
		Assert.Equal(2, chat.Count);
		Assert.Equal("hi", chat[1].message);
		Assert.Equal(remote.Id, chat[1].playerId);
		remote.Leave();

		// A listener that resets the managers while its event is dispatched: the next event is heard.
		EventManager.CallbackFunction<EventChatMessage> reset = delegate { EventManagerFactory.Reset(); };
		// Resets the managers from inside its own dispatch.
		Global.AddListener(reset);
		new EventChatMessage(local.playerId, "reset", false);
		// Registered after the reset, so it hears only the later message.
		List<EventChatMessage> after = Scene.Heard<EventChatMessage>(Global);
		new EventChatMessage(local.playerId, "after", false);
		Assert.Equal("after", Assert.Single(after).message);
	}

	[Fact]
	public void Photon_cache_drops_damage_from_the_dead_extra_grenades_and_floods()
	{
		NetworkPlayer local = Arena.Join("Cache");
		Arena.Remote remote = Arena.Remote.Player("Remote", 1);
		NetworkPlayer other = PhotonHelper.GetPlayer(remote.Id);
		List<EventPlayerDamage> damage = Scene.Heard<EventPlayerDamage>(Global);
		List<EventSpawnPhysicsNade> nades = Scene.Heard<EventSpawnPhysicsNade>(Global);

		// Sent while the remote has no body, so this damage is dropped; the one after spawning is
		// kept.
		remote.SendDamage(local.playerId, 30);
		remote.SendPlayerInfo("Remote", 1, true);
		Assert.True(Arena.RunUntil(() => other.physicalPlayer != null, 1));
		remote.SendDamage(local.playerId, 30);
		remote.Send(120, Arena.Remote.Make<EventSpawnPhysicsNade>());
		// The second grenade is dropped.
		remote.Send(120, Arena.Remote.Make<EventSpawnPhysicsNade>());
		Arena.Run(0.5f);
		Assert.Single(damage);
		Assert.Single(nades);

		// Over 100 events within a second: the next is dropped, then the count starts over.
		EventPlayerPing ping = Arena.Remote.Make<EventPlayerPing>();
		ping.ping = 5;
		// 101 pings of 5 inside a second.
		for (int i = 0; i < 101; i++) remote.Send(116, ping);
		Arena.Run(1.5f);
		Assert.Equal(5, other.ping);
		ping.ping = 7;
		remote.Send(116, ping);
		Arena.Run(0.5f);
		// The 7 is still dropped after 1.5 s; the 9 half a second later is accepted, the count
		// having started over.
		Assert.Equal(5, other.ping);
		ping.ping = 9;
		remote.Send(116, ping);
		Arena.Run(0.5f);
		Assert.Equal(9, other.ping);
		remote.Leave();
	}

	[Fact]
	public void Players_and_master()
	{
		Arena.Load("Master");
		// Joins before the local player, so its id is the lowest.
		Arena.Remote first = new Arena.Remote();
		NetworkPlayer local = Arena.Joined();
		Arena.Remote second = new Arena.Remote();
		List<EventPlayerJoined> joined = Scene.Heard<EventPlayerJoined>(Global);
		List<EventRoundWaiting> waiting = Scene.Heard<EventRoundWaiting>(Global);

		EventPlayerInfo info = Arena.Remote.Make<EventPlayerInfo>();
		info.name = "First";
		info.teamId = 1;
		info.kills = 3;
		info.deaths = 2;
		info.cash = 450;
		info.avatarUrl = info.clanTitle = info.clanPhotoUrl = string.Empty;
		first.Send(101, info);
		// Sent twice, yet joined reaches only 2, one per remote, so repeated info raises no second
		// join.
		first.Send(101, info);
		EventPlayerPing ping = Arena.Remote.Make<EventPlayerPing>();
		ping.ping = 42;
		first.Send(116, ping);
		second.SendPlayerInfo("Second", 0);
		Assert.True(Arena.RunUntil(() => joined.Count == 2, 1));
		NetworkPlayer player = PhotonHelper.GetPlayer(first.Id);
		Assert.Equal(new object[] { "First", 1, 3, 2, 450, 42 }, new object[] { player.playerName, player.teamId, player.kills, player.deaths, player.GetCashManager().GetCash(), player.ping });
		Assert.Equal(first.Id, joined[0].playerId);

		// The lowest id is master, and round events count only from the master.
		Assert.Same(player, PhotonHelper.GetMasterPlayer());
		Assert.False(PhotonHelper.IsMasterPlayer());
		// Ignored: the second remote is not master.
		second.Send(114, Arena.Remote.Make<EventRoundWaiting>());
		first.Send(114, Arena.Remote.Make<EventRoundWaiting>());
		Arena.Run(0.5f);
		Assert.Single(waiting);
		Assert.Equal(first.Id, waiting[0].playerId);

		first.Leave();
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(first.Id) == null, 1));
		// With the first gone, the local id is now the lowest.
		Assert.True(PhotonHelper.IsMasterPlayer());
		second.Leave();
	}

	[Fact]
	public void Ping_check_sends_a_lagging_player_to_the_menu_and_needs_a_server_limit()
	{
		Arena.Join("No limit");
		Assert.Null(GameObject.Find("PingCheck"));

		// A slow connection: every frame takes 4 ms until the join answer arrives.
		Arena.Load("Limit", GameModeManager.GameMode.Eliminate, 1);
		// Sleeping 4 ms a frame slows every frame until the local id is assigned.
		Arena.RunUntil(delegate { System.Threading.Thread.Sleep(4); return PhotonHelper.LocalPlayerId >= 0; }, 2);
		Assert.True(PhotonHelper.GetPing() > 2);
		GuiError.errorMessage = string.Empty;
		// Up to 35 s for the ping check to send the player back to the menu.
		Assert.True(Arena.RunUntil(() => GameObject.Find("GuiPanels") != null, 35));
		Assert.Equal("Your ping is too high for this server", GuiError.errorMessage);
	}

	[Fact]
	public void Team_choice_and_spawn()
	{
		Globals.nickname = "Local";
		NetworkPlayer local = Arena.Join("Spawn");
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Remote", 1);
		List<LocalEventPlayerSpawned> spawned = Scene.Heard<LocalEventPlayerSpawned>(EventManagerFactory.GetEventManager(local.playerId));
		Arena.Pause();
		// The count in brackets is the team's players: the remote is on Militia.
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Militia - Green [1]"), 1));
		Assert.Contains(" Dock", Engine.Drawn);
		Engine.Click("SWAT - Blue [0]");
		Assert.True(Arena.RunUntil(() => remote.Got(112).Count > 0, 1));
		// The team request carries the chosen team as a byte under key 0.
		Assert.Equal((byte)0, remote.Got(112)[0][(byte)0]);
		Assert.Equal(0, local.teamId);
		Assert.False(GuiPauseWindow.IsVisible());
		Assert.Null(GameObject.Find("WelcomeCamera"));

		// Spawned on joining the team; both teams have players, so the master starts the round,
		// which respawns everyone on a team.
		Assert.True(Arena.RunUntil(() => remote.Got(110).Count > 0, 1));
		Engine.Step();
		// One spawn on joining the team and one when the round starts.
		Assert.Equal(2, spawned.Count);
		Assert.Single(Object.FindObjectsOfType(typeof(PlayerController)), p => ((PlayerController)p).name == "[Local]");
		// SWAT spawns at -40 and Militia at 40.
		Assert.Equal(-40f, local.physicalPlayer.position.x);
		Assert.True(local.IsAlive);
		Assert.Equal(40f, PhotonHelper.GetPlayer(remote.Id).physicalPlayer.position.x);
		// The body got its player id before Start: it sends the local player's moves.
		Assert.True(Arena.RunUntil(() => remote.Got(103).Count > 0, 1));

		Assert.Contains("Press TAB for Scoreboard & Options", Engine.Drawn);
		Scene.Press(KeyCode.Tab);
		Assert.True(GuiPauseWindow.IsVisible());
		Scene.Press(KeyCode.Tab);
		Assert.False(GuiPauseWindow.IsVisible());
		// The hint is gone once the scoreboard has been opened.
		Assert.DoesNotContain("Press TAB for Scoreboard & Options", Engine.Drawn);
		remote.Leave();
	}

	[Fact]
	public void Team_choice_keeps_teams_even_and_the_menu_button_leaves_the_room_for_good()
	{
		NetworkPlayer local = Arena.Join("Balance");
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Remote", 0);
		Arena.Pause();
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("SWAT - Blue [1]"), 1));
		// SWAT already has the remote and Militia none, so joining SWAT is refused.
		Engine.Click("SWAT - Blue [1]");
		Engine.Step();
		Engine.Step();
		Assert.Contains("Too many players on that team", Engine.Drawn);
		Assert.Equal(-1, local.teamId);
		Engine.Click("Militia - Green [0]");
		Assert.True(Arena.RunUntil(() => local.teamId == 1 && remote.Got(112).Count > 0, 1));

		Scene.Press(KeyCode.Escape);
		Engine.Click("Back to Main Menu");
		Assert.True(Arena.RunUntil(() => GameObject.Find("GuiPanels") != null, 1));
		// 254 is Lite's leave code: leaving for the menu leaves the room.
		Assert.True(Arena.RunUntil(() => remote.Received.Exists(e => e.Code == 254), 1));
		Assert.Empty(PhotonHelper.GetPlayers());
		remote.Leave();

		// Joining again builds a new local player.
		Arena.Target(Arena.Listed("Again", GameModeManager.GameMode.Eliminate, 0));
		Application.LoadLevel(Arena.LevelName);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayers().Count == 1, 2));
		// A new join creates a new local player rather than reusing the old one.
		Assert.NotSame(local, PhotonHelper.LocalPlayer);
		Assert.NotNull(PhotonHelper.LocalPlayer.containerTransform);
	}
}
