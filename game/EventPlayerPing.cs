/*
 * Reports a player's ping as a single int on key 0 of a network event. The value constructor
 * dispatches at once. The Hashtable constructor restores the value and waits for Dispatch.
 */
using UnityEngine;
using System.Collections;

public class EventPlayerPing:NetworkEvent
{
    public int ping;

    public EventPlayerPing(int playerId, Hashtable info)
        : base(playerId, info)
    {
    }    

	public EventPlayerPing(int playerId,int ping):base(playerId)
	{
		this.ping = ping;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, ping);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        ping = (int)newInfo[(byte)0];
    }
}
