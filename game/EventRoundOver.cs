/*
 * Announces the end of a round and its winning team, already a byte, stored under key 0 so SetInfo
 * can unbox it directly.
 */
using System.Collections;
using UnityEngine;

public class EventRoundOver : NetworkEvent
{
	public byte winningTeam;

	public EventRoundOver(int playerId, Hashtable info) : base(playerId, info) { }

	public EventRoundOver (int playerId, byte winningTeam) : base(playerId)
	{
		this.winningTeam = winningTeam;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, winningTeam);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		winningTeam = (byte)newInfo[(byte)0];
	}
}
