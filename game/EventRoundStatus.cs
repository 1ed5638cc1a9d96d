/*
 * Sends a round snapshot of state, timer and both teams' win counts as four byte-keyed entries,
 * letting a receiver set all four fields from one table.
 */
using System.Collections;
using UnityEngine;

public class EventRoundStatus : NetworkEvent
{
	public BaseRoundMode.RoundState roundState;
	public float timer;
	public int teamWins0;
	public int teamWins1;

	public EventRoundStatus(int playerId, Hashtable info) : base(playerId, info) { }

	public EventRoundStatus (int playerId, BaseRoundMode.RoundState roundState, float timer, int teamWins0, int teamWins1) : base(playerId)
	{
		this.roundState = roundState;
		this.timer = timer;
		this.teamWins0 = teamWins0;
		this.teamWins1 = teamWins1;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, (byte)roundState);
		s.Add((byte)1, timer);
		// Win counts travel as bytes and widen back to int in SetInfo, so counts above 255 wrap;
		// 300 arrives as 44.
		s.Add((byte)2, (byte)teamWins0);
		s.Add((byte)3, (byte)teamWins1);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		roundState = (BaseRoundMode.RoundState)((byte)newInfo[(byte)0]);
		timer = (float)newInfo[(byte)1];
		teamWins0 = (byte)newInfo[(byte)2];
		teamWins1 = (byte)newInfo[(byte)3];
	}
}
