/*
 * Announces a player leaving, with their name on key 0, as a network event. Constructing it from
 * values dispatches it straight away. Constructing it from a Hashtable only restores the name, and
 * delivery waits for Dispatch.
 */
using UnityEngine;
using System.Collections;

public class EventPlayerLeft:NetworkEvent
{
     public EventPlayerLeft(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventPlayerLeft(int playerId,string name):base(playerId)
	{
		this.name = name;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, name);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        name = (string)newInfo[(byte)0];

    }

    public string name;
}
