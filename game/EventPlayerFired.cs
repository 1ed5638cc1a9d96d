using System.Collections;
using UnityEngine;

/// <summary>
/// A player fired a shot; the sender is the shooter and nothing else is sent.
/// </summary>
public class EventPlayerFired : NetworkEvent
{
	public int senderId;

	public EventPlayerFired(int playerId, Hashtable info) : base(playerId, info) { }

	public EventPlayerFired(int playerId) : base(playerId)
	{
		senderId = playerId;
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
		senderId = playerId;
	}
}
