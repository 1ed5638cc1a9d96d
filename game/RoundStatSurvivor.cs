/*
 * Rewards the last living member of a team. On the first death in a round that leaves a team with
 * one member alive, it records that player, how many opponents were alive and the time. At round
 * end the player gets the opponent count if it was at least three and every opponent is now dead.
 * Otherwise the player gets the whole seconds survived, if that was at least 30 and there were at
 * least two opponents.
 */
using System;
using UnityEngine;
 
public class RoundStatSurvivor : BaseRoundStat
{
	private GuiScoreboardTab scoreBoard;
	
	private int lastPlayer = -1;
	private int playersLeft;
	
	private float timeStart;
	
	public RoundStatSurvivor(RoundStatManager roundStatManager) : base(roundStatManager)
	{
		EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(this.OnEventRoundOver);
		EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(this.OnEventRoundStart);
		EventManagerFactory.GetEventManager().AddListener<EventDeath>(this.OnEventDeath);
		
		this.scoreBoard = (GuiScoreboardTab) UnityEngine.Object.FindObjectOfType(typeof(GuiScoreboardTab));
	}
	
	private void OnEventDeath(EventDeath e)
	{
		// Only the first last-survivor of a round counts; OnEventRoundStart clears it.
		if (this.lastPlayer != -1) return;
		
		if (!PhotonHelper.GetPlayers().ContainsKey(e.victimId)) return;
		
		int victimTeam = PhotonHelper.GetPlayer(e.victimId).teamId;
		
		if (this.scoreBoard.GetAliveTeamPlayerCount(victimTeam) == 1)
		{
			this.lastPlayer = this.scoreBoard.GetAliveTeamPlayerIds(victimTeam)[0];
			
			// (team + 1) % 2 picks the other team of teams 0 and 1.
			this.playersLeft = this.scoreBoard.GetAliveTeamPlayerCount((PhotonHelper.GetPlayer(e.victimId).teamId + 1) % 2);
			
			this.timeStart = Time.time;	
		}
	}
	
	
	private void OnEventRoundOver(EventRoundOver e)
	{
		if (!PhotonHelper.GetPlayers().ContainsKey(this.lastPlayer))
			return;
		
		float timePassed = Time.time - this.timeStart;
		
		if(this.playersLeft >= 3)
		{
			// E.g. 4 opponents left at the start and none alive at round end gives the stat value
			// 4.
			if(this.scoreBoard.GetAliveTeamPlayerCount((PhotonHelper.GetPlayer(this.lastPlayer).teamId + 1) % 2) == 0)
			{
				this.roundStatManager.Add(this.lastPlayer, RoundStatEnum.Survivor, this.playersLeft);
			}
		}
		else if(timePassed >= 30 && this.playersLeft >= 2)
		{
			// E.g. 2 opponents left and 45.7 seconds survived gives 45.
			this.roundStatManager.Add(this.lastPlayer, RoundStatEnum.Survivor, (int)timePassed);
		}
	}
	
	private void OnEventRoundStart(EventRoundStart e)
	{
		this.lastPlayer = -1;
	}
	
	public override string GetString(object stat)
	{
		// Time-based values are always 30 or more, so they map to "Survivor". Count-based values
		// map to "AgainstAllOdds" unless there were 29 or more opponents.
		if( (int) stat >= 29 )
			return "Survivor";
		else
			return "AgainstAllOdds";
	}
}
