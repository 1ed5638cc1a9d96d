/*
 * Signals a round start with its timer, sent as a float under key 0. SetInfo unboxes it as float,
 * so the table must hold a float, not a double.
 */
using System.Collections;
using UnityEngine;

public class EventRoundStart : NetworkEvent
{
	public float timer;

	public EventRoundStart(int playerId, Hashtable info) : base(playerId, info) { }

	public EventRoundStart (int playerId, float timer) : base(playerId)
	{
		this.timer = timer;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, timer);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		timer = (float)newInfo[(byte)0];
	}
}
