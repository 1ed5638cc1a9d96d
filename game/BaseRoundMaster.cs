/*
 * Drives the round cycle from the master player only; every handler and Update return at once on
 * other clients. It reads round state and timer from BaseRoundMode's static getters and team sizes
 * and wins from scoreboard, then raises EventRoundStart, EventRoundStatus, EventRoundWaiting or
 * EventMatchOver, whose handlers in BaseRoundMode update the state on every client. Subclasses
 * decide when a round is over and what extra state a late joiner needs.
 */
using UnityEngine;

public abstract class BaseRoundMaster : BaseMaster
{
	private readonly int scoreToWin;
	
	public BaseRoundMaster(int scoreToWin)
		: base()
	{
		this.scoreToWin = scoreToWin;
	}
	
	protected override void OnEventPlayerJoinedLate(EventPlayerJoined eventPlayerJoined )
	{
		if (!PhotonHelper.IsMasterPlayer()) return;
		
		// A late joiner gets the current state and remaining time so their BaseRoundMode matches
		// the master's.
		SendRoundStatus();
	}
	
	protected override void OnEventJoinTeamLate(EventJoinTeam eventJoinTeam)
	{
		if (!PhotonHelper.IsMasterPlayer()) return;
		
		CheckForRoundStart();
	}
	
	protected override void OnEventDeathLate(EventDeath eventDeath)
	{
		if (!PhotonHelper.IsMasterPlayer()) return;
		
		CheckForRoundOver();
	}
	
	protected override void OnEventPlayerLeftLate(EventPlayerLeft eventPlayerLeft)
	{
		if (!PhotonHelper.IsMasterPlayer()) return;
		
		// A departure can fill the last slot needed to start, end a round, or leave a team empty,
		// so all three checks run.
		CheckForRoundStart();
		CheckForRoundOver();
		CheckForRoundWaiting();
	}
	
	/// <summary>
	/// Acts only once the current countdown has reached 0; the Waiting state has no branch here, so
	/// leaving it depends on team join and leave events.
	/// </summary>
	public override void Update()
	{
		if (!PhotonHelper.IsMasterPlayer()) return;
		
		if (BaseRoundMode.GetTimer() <= 0)
		{
			if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress)
			{
				CheckForRoundOver();
			}
			else if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundOver)
			{
				// With scoreToWin at 3, a SWAT total of 3 ends the match for SWAT; SWAT is checked
				// first, so it wins if both teams have reached the total.
				if (scoreboard.GetTeamWins((int)GameLogicTeam.Team.SWAT) >= scoreToWin)
				{
					new EventMatchOver(PhotonHelper.MasterPlayer.playerId, (int)GameLogicTeam.Team.SWAT);
				}
				else if (scoreboard.GetTeamWins((int)GameLogicTeam.Team.Militia) >= scoreToWin)
				{
					new EventMatchOver(PhotonHelper.MasterPlayer.playerId, (int)GameLogicTeam.Team.Militia);
				}
				else
				{
					StartRound();
				}
			}
			else if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.MatchOver)
			{
				StartRound();
			}
			else if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundStart && BaseRoundMode.GetTimer() <= 0)
			{
				// The start countdown has run out, so the round goes in progress with the full
				// round time and the current win totals.
				new EventRoundStatus(PhotonHelper.MasterPlayer.playerId, BaseRoundMode.RoundState.InProgress, BaseRoundMode.GetRoundTime(), scoreboard.GetTeamWins((int)GameLogicTeam.Team.SWAT), scoreboard.GetTeamWins((int)GameLogicTeam.Team.Militia));
			}
		}
	}
	
	protected abstract void CheckForRoundOver();
	
	/// <summary>
	/// Starts a round from Waiting only, and only when each team has at least one player.
	/// </summary>
	private void CheckForRoundStart()
	{
		if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.Waiting)
		{
			if (scoreboard.GetTeamPlayerCount((int)GameLogicTeam.Team.SWAT) > 0 && scoreboard.GetTeamPlayerCount((int)GameLogicTeam.Team.Militia) > 0)
			{
				// enough players to start a match
				StartRound();
			}
		}
	}
	
	/// <summary>
	/// Moves back to Waiting when either team has no players, unless it is already waiting.
	/// </summary>
	private void CheckForRoundWaiting()
	{
		if (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.Waiting)
		{
			if (scoreboard.GetTeamPlayerCount((int)GameLogicTeam.Team.SWAT) <= 0 || scoreboard.GetTeamPlayerCount((int)GameLogicTeam.Team.Militia) <= 0)
			{
				// not enough players in game to restart round after a time interval has elapsed
				new EventRoundWaiting(PhotonHelper.MasterPlayer.playerId);
			}
		}
	}
	
	private void StartRound()
	{
		new EventRoundStart(PhotonHelper.MasterPlayer.playerId, GameSettingsManager.roundStartTime);
	}
	
	private void SendRoundStatus()
	{
		new EventRoundStatus(PhotonHelper.MasterPlayer.playerId, BaseRoundMode.GetRoundState(), BaseRoundMode.GetTimer(), scoreboard.GetTeamWins((int)GameLogicTeam.Team.SWAT), scoreboard.GetTeamWins((int)GameLogicTeam.Team.Militia));
		
		SendAdditionalRoundInfo();
	}
	
	protected abstract void SendAdditionalRoundInfo();
}
