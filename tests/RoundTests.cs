/*
 * Drives whole rounds of the Eliminate and Sabotage modes in an arena where the local player is
 * the master and the remote players are scripted. The tests check round states, winners, team
 * wins, HUD text and the events the remotes receive. Join sets the rounds-to-win and round-time
 * settings, loads the arena and builds the HUD with Hud. It then caches the timer, end-of-round
 * and flash components in static fields, which Header and Buzzing read later. Player and Match
 * place remotes on teams, and Last reads the newest value a remote received for an event code and
 * key. Time moves only through Arena.Run and RunUntil, so every window asserted here is in game
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoundTests
{

	/// <summary>
	/// Read on each access, so it gives the round state after the latest frame.
	/// </summary>
	static BaseRoundMode.RoundState State { get { return BaseRoundMode.GetRoundState(); } }
	static GuiScoreboardTab Scoreboard { get { return Arena.Entities.GetComponentInChildren<GuiScoreboardTab>(); } }

	/// <summary>
	/// True once the round reaches the state within the given game seconds, false if the time runs
	/// out first.
	/// </summary>
	static bool RunUntil(BaseRoundMode.RoundState state, float seconds)
	{
		return Arena.RunUntil(() => State == state, seconds);
	}

	// The master and mode take rounds to win and round time as the arena starts (before PhotonClient loads the settings file).
	static NetworkPlayer Join(string room, GameModeManager.GameMode mode, int toWin, float roundTime)
	{
		GameSettingsManager.EliminateRoundsToWin = GameSettingsManager.SabotageRoundsToWin = toWin;
		GameSettingsManager.eliminateRoundTime = GameSettingsManager.sabotageRoundTime = roundTime;
		Arena.Load(room, mode);
		Hud();
		NetworkPlayer local = Arena.Joined();
		Transform gui = Arena.Entities.Find("GUI");
		// Cached in statics for Header, Buzzing and the timer test. Each Join overwrites them, so
		// they belong to the arena joined last.
		timer = gui.Find("GuiTimer").GetComponent<GuiTimer>();
		endOfRound = gui.Find("GuiEndOfRound").GetComponent<GuiEndOfRound>();
		flash = gui.Find("QuickFlash").GetComponent<QuickFlash>();
		return local;
	}

	static GuiTimer timer;
	static GuiEndOfRound endOfRound;
	static QuickFlash flash;


	// The round HUD among the arena's entities: timer texts with ticking and buzzer, the end-of-match scoreboard and the quick flash.
	static void Hud()
	{
		Transform gui = Arena.RequiredEntities.Find("GUI");
		GuiTimer timer = Scene.Add<GuiTimer>(gui, "GuiTimer");
		timer.guiSkin = GameLevels.Skin;
		timer.timerHeaderText = Scene.Add<GUIText>(timer.transform, "Header");
		timer.timerNumberText = Scene.Add<GUIText>(timer.transform, "Number");
		timer.timerNumberTextShadow = Scene.Add<GUIText>(timer.transform, "Shadow");
		// Blank clips from Scene.Sound: a 2-second buzzer and a 10-second ticking clip, played
		// through the timer's own AudioSource.
		timer.buzzerAudio = Scene.Sound("Buzzer", 2);
		timer.tickingAudioSource = timer.gameObject.AddComponent<AudioSource>();
		timer.tickingAudioSource.clip = Scene.Sound("Ticking", 10);
		GuiEndOfRound endOfRound = Scene.Add<GuiEndOfRound>(gui, "GuiEndOfRound");
		endOfRound.guiSkin = GameLevels.Skin;
		// Needs a GuiScoreboardTab already under GUI; if Find returns null, the GetComponent call
		// throws.
		endOfRound.scoreboardTab = gui.Find("GuiScoreboardTab").GetComponent<GuiScoreboardTab>();
		QuickFlash flash = Scene.Add<QuickFlash>(gui, "QuickFlash");
		flash.normal = Scene.Add<MeshRenderer>(flash.transform, "Normal");
		flash.flash = Scene.Add<MeshRenderer>(flash.transform, "Flash");
	}

	// A remote player joined on the team; it is spawned.
	static Arena.Remote Player(string name, byte team)
	{
		Arena.Remote remote = Arena.Remote.Player(name, -1);
		remote.SendJoinTeam(team);
		// Waits up to 2 game seconds for the local side to record the remote's team, and fails the
		// test if it does not.
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(remote.Id).teamId == team, 2));
		return remote;
	}

	// The local player (master) on its team and one remote on the other: the round starts.
	static Arena.Remote Match(byte localTeam)
	{
		Arena.JoinTeam(localTeam);
		// 1 - localTeam gives the other of teams 0 and 1: local 0 puts the remote on 1, and local
		// 1 puts it on 0.
		Arena.Remote remote = Player("Remote", (byte)(1 - localTeam));
		// With a player on each team, the round must reach InProgress within 6 seconds.
		Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 6));
		return remote;
	}

	static object Last(Arena.Remote remote, byte code, byte key)
	{
		List<Hashtable> got = remote.Got(code);
		// Null when the remote got no event with this code. Otherwise it is the key's value from
		// the most recent event, and earlier ones are ignored.
		return got.Count == 0 ? null : got[got.Count - 1][key];
	}

	[Fact]
	public void Round_cycle()
	{
		// Two rounds to win and 120-second rounds, so two wins end the match.
		Join("round-cycle", GameModeManager.GameMode.Eliminate, 2, 120);
		GameModeManager manager = Arena.Entities.GetComponentInChildren<GameModeManager>();
		Assert.IsType<EliminateMaster>(manager.master);
		Assert.IsType<EliminateMode>(manager.mode);
		Arena.Remote remote = Match(0);
		Assert.Equal(5f, Last(remote, 110, 0));
		Assert.Equal(new object[] { (byte)BaseRoundMode.RoundState.InProgress, 120f }, new object[] { Last(remote, 113, 0), Last(remote, 113, 1) });

		// On each pass the remote reports its death at the local player's hand and team 0 takes
		// the round. Team 0's wins go to 1, then 2, which meets the two rounds to win.
		for (int round = 1; round <= 2; round++)
		{
			// Up to 11 seconds covers the gap from the last round-over to the next round in
			// progress. In the first pass the round is already in progress.
			Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 11));
			remote.SendDeath(PhotonHelper.LocalPlayerId);
			Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
			Assert.Equal((byte)0, Last(remote, 111, 0));
			Assert.Equal(0, BaseRoundMode.GetLastWinningTeam());
			Assert.Equal(round, Scoreboard.GetTeamWins(0));
		}
		// The round-over time, then the match is over; after the map cycle a new match starts from no wins.
		Assert.False(RunUntil(BaseRoundMode.RoundState.MatchOver, 4.9f));
		// False within 4.9 seconds, then true within 0.2 more, pins the round-over pause near 5
		// seconds.
		Assert.True(RunUntil(BaseRoundMode.RoundState.MatchOver, 0.2f));
		Assert.Equal((byte)0, Last(remote, 115, 0));
		Assert.Equal(0, BaseRoundMode.GetMatchWinningTeam());
		// The same pattern puts the match-over pause near 15 seconds before the next RoundStart.
		Assert.False(RunUntil(BaseRoundMode.RoundState.RoundStart, 14.9f));
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundStart, 0.2f));
		// Team 0's wins back at 0 show that the new match started from nothing.
		Assert.Equal(0, Scoreboard.GetTeamWins(0));
		remote.Leave();
	}

	[Fact]
	public void Elimination()
	{
		// Ten rounds to win, so one round's result cannot end the match.
		NetworkPlayer local = Join("elimination", GameModeManager.GameMode.Eliminate, 10, 120);
		// Two remotes on team 1 face the local player alone on team 0.
		Arena.Remote first = Player("First", 1);
		Arena.Remote second = Player("Second", 1);
		Arena.JoinTeam(0);
		Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 6));
		// First reports its death at the local player's hand. Second is still alive on team 1, so
		// the round goes on.
		first.SendDeath(PhotonHelper.LocalPlayerId);
		Arena.Run(0.5f);
		Assert.Equal(BaseRoundMode.RoundState.InProgress, State);

		// The second Militia player shoots the last SWAT player dead: Militia wins the round.
		second.SendDamage(PhotonHelper.LocalPlayerId, 100);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
		Assert.False(local.IsAlive);
		// Key 0 of event 111 carries the winning team, here 1, matching GetLastWinningTeam.
		Assert.Equal((byte)1, Last(first, 111, 0));
		Assert.Equal(1, BaseRoundMode.GetLastWinningTeam());
		Assert.Equal(1, Scoreboard.GetTeamWins(1));
		first.Leave();
		second.Leave();
	}

	// The local player walks into the bomb site and holds Use: the plant or defuse runs its time, the progress circle filling.
	static void UseBombSite(float seconds)
	{
		// The progress display is built here and destroyed at the end, so each call starts with a
		// fresh circle.
		GameObject progress = new GameObject("SabotageUseProgress");
		progress.AddComponent<MeshFilter>();
		SabotageUseProgress use = progress.AddComponent<SabotageUseProgress>();
		use.circle = progress.AddComponent<BuildCircleMesh>();
		Transform site = GameObject.Find("SabotageSpots").transform.Find("A");
		// The player is moved onto site A, and a few frames pass before E is held.
		PhotonHelper.LocalPlayer.physicalPlayer.position = site.position;
		Arena.Run(0.2f);
		Input.SetKey(KeyCode.E, true);
		Arena.Run(seconds / 2);
		// Halfway through the use time, the circle's end angle should be about 180 degrees, half
		// of 360. The range from 150 to 210 allows for frame steps.
		Assert.InRange(use.circle.endAngle, 150f, 210f);
		Assert.NotNull(Object.FindObjectOfType(typeof(SabotageSpotUsage)));
		// Waits up to the remaining half plus 0.2 seconds for the usage object to go. The callers
		// check the outcome, not this helper.
		Arena.RunUntil(() => Object.FindObjectOfType(typeof(SabotageSpotUsage)) == null, seconds / 2 + 0.2f);
		Input.SetKey(KeyCode.E, false);
		Object.Destroy(progress);
	}

	[Fact]
	public void Sabotage_plant_explodes()
	{
		Join("sabotage-plant", GameModeManager.GameMode.Sabotage, 10, 120);
		// Listens on the local player's event manager before the match, so the bomb-use event from
		// the plant is captured.
		List<LocalEventUsedBomb> used = Scene.Heard<LocalEventUsedBomb>(EventManagerFactory.GetLocalPlayerEventManager());
		// The local player is on team 1, the attackers who plant; the remote defends on team 0.
		Arena.Remote remote = Match(1);
		UseBombSite(GameSettingsManager.bombPlantTime);
		Assert.True(SabotageMode.GetIsBombPlanted());
		Assert.True(used[0].isActivate);
		Assert.Equal(new object[] { (byte)SabotageMode.BombEventType.Activate, (byte)1, (byte)1 }, new object[] { Last(remote, 121, 0), Last(remote, 121, 1), Last(remote, 121, 2) });
		// At the plant, the round timer is reset to the bomb timer, to within half a second.
		Assert.True(Mathf.Abs(BaseRoundMode.GetTimer() - GameSettingsManager.BombTimer) < 0.5f);
		// The planted bomb beeps every second; it explodes when the bomb timer runs out.
		AudioSource beep = GameObject.Find("SabotageSpots").GetComponentInChildren<AudioSource>();
		Assert.True(Arena.RunUntil(() => !beep.isPlaying, 1) && Arena.RunUntil(() => beep.isPlaying, 1.1f));

		Assert.False(RunUntil(BaseRoundMode.RoundState.RoundOver, GameSettingsManager.BombTimer - 2));
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1.5f));
		Assert.Equal((byte)SabotageMode.BombEventType.Explode, Last(remote, 121, 0));
		Assert.NotNull(GameObject.Find("SabotageSpotExplosion(Clone)"));
		Assert.Equal((byte)1, Last(remote, 111, 0));
		Assert.Equal(1, BaseRoundMode.GetLastWinningTeam());
		// The planted flag is cleared once the round is over.
		Assert.False(SabotageMode.GetIsBombPlanted());
		remote.Leave();
	}

	[Fact]
	public void Sabotage_plant_defused()
	{
		Join("sabotage-defuse", GameModeManager.GameMode.Sabotage, 10, 120);
		// The local player is on team 0, the defenders; the remote attacks.
		Arena.Remote remote = Match(0);
		// The remote attacker plants at site A (id 1): its client's start of usage, then its plant after the plant time.
		EventBomb bomb = Arena.Remote.Make<EventBomb>();
		bomb.eventType = SabotageMode.BombEventType.StartUsage;
		bomb.sabotageSpotID = 1;
		remote.Send(121, bomb);
		Assert.True(Arena.RunUntil(() => Object.FindObjectOfType(typeof(SabotageSpotUsage)) != null, 1));
		// The remote waits out the plant time itself, then sends Activate with isBombPlanted set.
		Arena.Run(GameSettingsManager.bombPlantTime);
		bomb.eventType = SabotageMode.BombEventType.Activate;
		bomb.isBombPlanted = true;
		remote.Send(121, bomb);
		Assert.True(Arena.RunUntil(() => SabotageMode.GetIsBombPlanted(), 1));
		// The remote receives the Activate back as event 121.
		Assert.Equal((byte)SabotageMode.BombEventType.Activate, Last(remote, 121, 0));

		// The local defender defuses at the same site by holding E for the neutralization time.
		UseBombSite(GameSettingsManager.neutralizationTime);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 0.5f));
		Assert.False(SabotageMode.GetIsBombPlanted());
		// Team 0's win shows in event 111, in the last winning team and in one scoreboard win.
		Assert.Equal((byte)0, Last(remote, 111, 0));
		Assert.Equal(0, BaseRoundMode.GetLastWinningTeam());
		Assert.Equal(1, Scoreboard.GetTeamWins(0));
		remote.Leave();
	}

	/// <summary>
	/// The timer's header text from the arena joined last.
	/// </summary>
	static string Header { get { return timer.timerHeaderText.text; } }

	// The buzzer's one-shot sounds playing now.
	static int Buzzing(HashSet<Object> heard)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(AudioSource)))
			if (((AudioSource)o).clip == timer.buzzerAudio) heard.Add(o);
		return heard.Count;
	}

	[Fact]
	public void Timer_and_end_of_match()
	{
		GuiGameplayOptionsTab.showHud = true;
		// One round to win and 12-second rounds, so the first round won also ends the match.
		NetworkPlayer local = Join("timer", GameModeManager.GameMode.Eliminate, 1, 12);
		Engine.Step();
		// Before both teams have players, the timer reads Waiting with dashes.
		Assert.Equal(new[] { "Waiting", "-- : --" }, new[] { Header, timer.timerNumberText.text });
		Assert.False(endOfRound.gameObject.activeSelf);

		Arena.JoinTeam(0);
		Arena.Remote remote = Player("Remote", 1);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundStart, 1));
		Engine.Step();
		Assert.Equal("Buy phase", Header);
		// The buy-phase countdown starts from about five seconds, so one step into it the number
		// reads 4.x.
		Assert.StartsWith("4.", timer.timerNumberText.text);
		Assert.True(timer.tickingAudioSource.isPlaying);
		// The flash five seconds after the round start, as the round goes live with a buzz and the ticking cut.
		Assert.True(Arena.RunUntil(() => flash.flash.enabled && !flash.normal.enabled, 5.1f));
		Assert.True(Arena.RunUntil(() => !flash.flash.enabled && flash.normal.enabled, 0.3f));
		Assert.Equal(BaseRoundMode.RoundState.InProgress, State);
		HashSet<Object> buzzes = new HashSet<Object>();
		// Exactly one buzzer source is heard as the round goes live.
		Assert.Equal(1, Buzzing(buzzes));
		Assert.False(timer.tickingAudioSource.isPlaying);
		// A few frames into the 12-second round, the display reads 0:11.
		Assert.Equal(new[] { "Time Left", "0:11" }, new[] { Header, timer.timerNumberText.text });

		// In the last ten seconds the buzzer sounds once a second.
		Arena.RunUntil(() => Buzzing(buzzes) > 1, 2);
		Assert.InRange(BaseRoundMode.GetTimer(), 9.9f, 10f);
		// The condition never holds, so this runs the full 2.5 seconds. The go-live buzz plus
		// those near 10, 9 and 8 seconds make four.
		Arena.RunUntil(() => Buzzing(buzzes) < 0, 2.5f);
		Assert.Equal(4, buzzes.Count);

		// The remote dies, so team 0 takes the round and, with one round to win, the match.
		remote.SendDeath(PhotonHelper.LocalPlayerId);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
		Engine.Step();
		Assert.Equal("Restarting", Header);
		// Team 0 is named SWAT in the drawn messages.
		Assert.Contains("The SWAT team has won", Engine.Drawn);
		Assert.True(RunUntil(BaseRoundMode.RoundState.MatchOver, 5.1f));
		Engine.Step();
		Assert.Equal(new[] { "Match Over", "0:00" }, new[] { Header, timer.timerNumberText.text });
		Assert.Contains("The SWAT team has won the match", Engine.Drawn);
		Assert.True(endOfRound.gameObject.activeSelf);
		Assert.Contains("SWAT (1/10 Wins)", Engine.Drawn);
		// About fifteen seconds after MatchOver a new match starts and the end screen is hidden
		// again.
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundStart, 15.1f));
		Assert.False(endOfRound.gameObject.activeSelf);
		Engine.Step();
		Assert.DoesNotContain("SWAT (0/10 Wins)", Engine.Drawn);
		remote.Leave();
	}

	[Fact]
	public void Time_out_is_a_draw_in_elimination_and_a_defenders_win_in_sabotage()
	{
		// Two-second rounds, so the round times out without a kill.
		Join("time-out-e", GameModeManager.GameMode.Eliminate, 10, 2);
		Arena.Remote remote = Match(0);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 2.1f));
		// A draw is reported with GameLogicTeam.Team.Count as the winner instead of a team index.
		Assert.Equal((byte)GameLogicTeam.Team.Count, Last(remote, 111, 0));
		Engine.Step();
		Assert.Contains("The round is a draw", Engine.Drawn);
		Assert.Equal(new[] { 0, 0 }, new[] { Scoreboard.GetTeamWins(0), Scoreboard.GetTeamWins(1) });
		remote.Leave();

		// A second arena in the same test. The local player attacks on team 1, so the timeout
		// gives the round to team 0.
		Join("time-out-s", GameModeManager.GameMode.Sabotage, 10, 2);
		remote = Match(1);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 2.1f));
		Assert.Equal((byte)0, Last(remote, 111, 0));
		remote.Leave();
	}

	[Fact]
	public void A_team_left_empty_waits_until_both_teams_have_players_again()
	{
		Join("waiting", GameModeManager.GameMode.Eliminate, 10, 120);
		// Listens on the global event manager before the match, so the single Waiting event is
		// caught.
		List<EventRoundWaiting> waiting = Scene.Heard<EventRoundWaiting>();
		Arena.Remote remote = Match(0);
		// A spectator connects with player info but no team. Once the remote leaves, team 1 is
		// empty.
		Arena.Remote spectator = new Arena.Remote();
		spectator.SendPlayerInfo("Spectator", -1);
		remote.Leave();
		Assert.True(RunUntil(BaseRoundMode.RoundState.Waiting, 1));
		Assert.Single(waiting);
		Assert.True(Arena.RunUntil(() => spectator.Got(114).Count == 1, 1));
		// With one team empty, the round does not restart within 2 seconds.
		Assert.False(RunUntil(BaseRoundMode.RoundState.RoundStart, 2));

		// Joining team 1 fills the empty team, so the round starts again and the spectator gets
		// event 110.
		spectator.SendJoinTeam(1);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundStart, 1));
		Assert.True(Arena.RunUntil(() => spectator.Got(110).Count == 1, 1));
		spectator.Leave();
	}

	[Fact]
	public void A_late_joiner_gets_the_round_status_and_the_planted_bomb()
	{
		Join("late", GameModeManager.GameMode.Sabotage, 10, 120);
		Arena.Remote remote = Match(1);
		UseBombSite(GameSettingsManager.bombPlantTime);
		// One second after the plant, so the late joiner's timer should be about a second below
		// BombTimer.
		Arena.Run(1);
		Arena.Remote late = new Arena.Remote();
		late.SendPlayerInfo("Late", -1);
		// The newcomer receives the round status as event 113 and the bomb as event 121 with type
		// Sync, without sending anything itself.
		Assert.True(Arena.RunUntil(() => late.Got(113).Count > 0 && late.Got(121).Count > 0, 1));
		Assert.Equal((byte)BaseRoundMode.RoundState.InProgress, Last(late, 113, 0));
		Assert.InRange((float)Last(late, 113, 1), GameSettingsManager.BombTimer - 1.5f, GameSettingsManager.BombTimer - 0.5f);
		Assert.Equal(new object[] { (byte)SabotageMode.BombEventType.Sync, (byte)1, (byte)1 }, new object[] { Last(late, 121, 0), Last(late, 121, 1), Last(late, 121, 2) });
		remote.Leave();
		late.Leave();
	}

	[Fact]
	public void Sabotage_defuse_relayed_by_the_master_and_deaths_with_and_without_the_bomb()
	{
		Join("sabotage-rules", GameModeManager.GameMode.Sabotage, 10, 120);
		// The local player attacks on team 1 and plants at the start of the first round.
		Arena.Remote remote = Match(1);
		UseBombSite(GameSettingsManager.bombPlantTime);
		// The remote defender defuses: its start of usage, then its defuse; the master relays it and the defenders win.
		EventBomb bomb = Arena.Remote.Make<EventBomb>();
		bomb.eventType = SabotageMode.BombEventType.StartUsage;
		bomb.sabotageSpotID = 1;
		remote.Send(121, bomb);
		// The remote waits out the neutralization time before sending Deactivate.
		Arena.Run(GameSettingsManager.neutralizationTime);
		bomb.eventType = SabotageMode.BombEventType.Deactivate;
		remote.Send(121, bomb);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
		Assert.Equal((byte)SabotageMode.BombEventType.Deactivate, Last(remote, 121, 0));
		Assert.Equal((byte)0, Last(remote, 111, 0));

		// The last attacker dead with the bomb planted: the round goes on; the last defender dead: the bomb explodes and the attackers win.
		Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 11));
		UseBombSite(GameSettingsManager.bombPlantTime);
		remote.SendDamage(PhotonHelper.LocalPlayerId, 100);
		Arena.Run(0.5f);
		Assert.False(PhotonHelper.LocalPlayer.IsAlive);
		Assert.Equal(BaseRoundMode.RoundState.InProgress, State);
		remote.SendDeath(PhotonHelper.LocalPlayerId);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
		Assert.Equal(new object[] { (byte)SabotageMode.BombEventType.Explode, 5f }, new object[] { Last(remote, 121, 0), Last(remote, 121, 3) });
		Assert.Equal((byte)1, Last(remote, 111, 0));

		// The last attacker dead with no bomb: the defenders win.
		Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 11));
		remote.SendDamage(PhotonHelper.LocalPlayerId, 100);
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
		Assert.Equal((byte)0, Last(remote, 111, 0));
		// Over three rounds, team 0 won by the defuse and by the last attacker's death, and team 1
		// won by the explosion.
		Assert.Equal(new[] { 2, 1 }, new[] { Scoreboard.GetTeamWins(0), Scoreboard.GetTeamWins(1) });
		remote.Leave();
	}
}
