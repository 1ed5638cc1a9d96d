/*
 * Announces the end of a match with the winning team, sent as one byte under key 0.
 */
using System.Collections;
using UnityEngine;

public class EventMatchOver : NetworkEvent
{
	public int winningTeam;

	public EventMatchOver(int playerId, Hashtable info) : base(playerId, info) { }

	public EventMatchOver (int playerId, int winningTeam) : base(playerId)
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
		// Narrowing to byte keeps only the low eight bits, so a team of 256 reads back as 0.
		s.Add((byte)0, (byte)winningTeam);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		winningTeam = (byte)newInfo[(byte)0];
	}
}
