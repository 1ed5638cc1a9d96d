using UnityEngine;

/// <summary>
/// TieBreaker
/// Reach double the time of the round limit while having more points than the other team
/// </summary>
/// 
/// - Kill count > other team
/// - Time > Previous Roundmode
/// 
public class RoundStatTieBreaker : BaseRoundStat 
{
	
	private float timeRoundStart;
	private float timeLastKill;
	private int playerIdLastKill;
	
	public RoundStatTieBreaker(RoundStatManager roundStatManager) : base(roundStatManager)
	{
		// Starting far in the past keeps a round with no kills from qualifying.
		timeLastKill = Time.time - 1000; //just set it to something away in the past!
		timeRoundStart = Time.time;
		
		EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(this.OnEventRoundOver);
		EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(this.OnEventRoundStart);
		EventManagerFactory.GetEventManager().AddListener<EventDeath>(this.OnEventDeath);
	}
	
	private void OnEventRoundOver(EventRoundOver e)
	{
		// Team 2 is not a winning team here. The last kill must fall in the final 10 seconds of
		// the round time; with a round time of 300, a kill at 290 s or later counts.
		if( e.winningTeam != (byte)GameLogicTeam.Team.Count && (timeLastKill - timeRoundStart) >= BaseRoundMode.GetRoundTime() - 10 ) 
		{
			this.roundStatManager.Add(this.playerIdLastKill, RoundStatEnum.TieBreaker, 0);
		}
		
	}
	
	private void OnEventRoundStart(EventRoundStart e)
	{
		// The round proper begins after the pre-round countdown carried in the event.
		timeRoundStart = Time.time + e.timer;
	}
	
	private void OnEventDeath(EventDeath e)
	{
		timeLastKill = Time.time;
		playerIdLastKill = e.attackerId;
	}
	
	public override string GetString(object stat)
	{
		return "TieBreaker";
	}
}
