/*
 * Signals a waiting state with no payload: GetInfo returns an empty table and SetInfo ignores
 * whatever it receives.
 */
using System.Collections;
using UnityEngine;

public class EventRoundWaiting : NetworkEvent
{
	public EventRoundWaiting(int playerId, Hashtable info) : base(playerId, info) { }

	public EventRoundWaiting (int playerId) : base(playerId)
	{
		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		return new Hashtable();
	}

	public override void SetInfo(Hashtable newInfo)
	{
	}
}
