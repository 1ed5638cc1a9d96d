using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoundTests
{
	// The event manager keeps its listeners weakly: these stay referenced.
	static readonly List<object> listeners = new List<object>();

	static List<T> Heard<T>() where T : LocalEvent
	{
		List<T> heard = new List<T>();
		EventManager.CallbackFunction<T> listener = heard.Add;
		listeners.Add(listener);
		EventManagerFactory.GetEventManager().AddListener<T>(listener);
		return heard;
	}

	static BaseRoundMode.RoundState State { get { return BaseRoundMode.GetRoundState(); } }
	static GuiScoreboardTab Scoreboard { get { return Arena.Entities.GetComponentInChildren<GuiScoreboardTab>(); } }

	static bool RunUntil(BaseRoundMode.RoundState state, float seconds)
	{
		return Arena.RunUntil(() => State == state, seconds);
	}

	// The master and mode take rounds to win and round time as the arena starts (before PhotonClient loads the settings file).
	static NetworkPlayer Join(string room, GameModeManager.GameMode mode, int toWin, float roundTime)
	{
		GameSettingsManager.EliminateSettings = GameSettingsManager.SabotageSettings = toWin;
		GameSettingsManager.eliminateRoundTime = GameSettingsManager.sabotageRoundTime = roundTime;
		return Arena.Join(room, mode);
	}

	// A remote player joined on the team; it is spawned.
	static Arena.Remote Player(string name, byte team)
	{
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo(name, -1);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(remote.Id) != null, 2));
		remote.SendJoinTeam(team);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(remote.Id).teamId == team, 2));
		return remote;
	}

	// The local player (master) on its team, as the team window's button does, and one remote on the other: the round starts.
	static Arena.Remote Match(byte localTeam)
	{
		new EventJoinTeam(PhotonHelper.LocalPlayerId, localTeam);
		Arena.Remote remote = Player("Remote", (byte)(1 - localTeam));
		Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 6));
		return remote;
	}

	// The remote dies, killed by the local player, as its client reports it.
	static void Die(Arena.Remote remote)
	{
		EventDeath death = Arena.Remote.Make<EventDeath>();
		death.attackerId = PhotonHelper.LocalPlayerId;
		remote.Send(104, death);
	}

	static object Last(Arena.Remote remote, byte code, byte key)
	{
		List<Hashtable> got = remote.Got(code);
		return got.Count == 0 ? null : got[got.Count - 1][key];
	}

	[Fact]
	public void Round_cycle()
	{
		Join("round-cycle", GameModeManager.GameMode.Eliminate, 2, 120);
		GameModeManager manager = Arena.Entities.GetComponentInChildren<GameModeManager>();
		Assert.IsType<EliminateMaster>(manager.master);
		Assert.IsType<EliminateMode>(manager.mode);
		Arena.Remote remote = Match(0);
		Assert.Equal(5f, Last(remote, 110, 0));
		Assert.Equal(new object[] { (byte)BaseRoundMode.RoundState.InProgress, 120f }, new object[] { Last(remote, 113, 0), Last(remote, 113, 1) });

		for (int round = 1; round <= 2; round++)
		{
			Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 11));
			Die(remote);
			Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
			Assert.Equal((byte)0, Last(remote, 111, 0));
			Assert.Equal(0, BaseRoundMode.GetLastWinningTeam());
			Assert.Equal(round, Scoreboard.GetTeamWins(0));
		}
		// The round-over time, then the match is over; after the map cycle a new match starts from no wins.
		Assert.False(RunUntil(BaseRoundMode.RoundState.MatchOver, 4.9f));
		Assert.True(RunUntil(BaseRoundMode.RoundState.MatchOver, 0.2f));
		Assert.Equal((byte)0, Last(remote, 115, 0));
		Assert.Equal(0, BaseRoundMode.GetRoundWinningTeam());
		Assert.False(RunUntil(BaseRoundMode.RoundState.RoundStart, 14.9f));
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundStart, 0.2f));
		Assert.Equal(0, Scoreboard.GetTeamWins(0));
		remote.Leave();
	}

	[Fact]
	public void Elimination()
	{
		NetworkPlayer local = Join("elimination", GameModeManager.GameMode.Eliminate, 10, 120);
		Arena.Remote first = Player("First", 1);
		Arena.Remote second = Player("Second", 1);
		new EventJoinTeam(local.playerId, 0);
		Assert.True(RunUntil(BaseRoundMode.RoundState.InProgress, 6));
		Die(first);
		Arena.RunUntil(() => false, 0.5f);
		Assert.Equal(BaseRoundMode.RoundState.InProgress, State);

		// The second Militia player shoots the last SWAT player dead: Militia wins the round.
		EventPlayerDamage hit = Arena.Remote.Make<EventPlayerDamage>();
		hit.damage = 100;
		hit.victimId = local.playerId;
		hit.attackerId = second.Id;
		second.Send(107, hit);
		Arena.RunUntil(() => false, 0.2f);
		Health h = local.physicalPlayer.GetComponent<Health>();
		System.Console.WriteLine("DBG " + h.GetHealth() + " " + local.IsAlive + " " + State + " " + PlayerHelper.GetAliveTeamPlayerCount(0) + " " + second.Id + " " + (PhotonHelper.GetPlayer(second.Id) != null));
		Assert.True(RunUntil(BaseRoundMode.RoundState.RoundOver, 1));
		Assert.False(local.IsAlive);
		Assert.Equal((byte)1, Last(first, 111, 0));
		Assert.Equal(1, BaseRoundMode.GetLastWinningTeam());
		Assert.Equal(1, Scoreboard.GetTeamWins(1));
		first.Leave();
		second.Leave();
	}
}
