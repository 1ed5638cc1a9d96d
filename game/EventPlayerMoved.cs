/*
 * Sends a player's position as three floats on keys 0 to 2 of a network event. Value construction
 * dispatches immediately. Hashtable construction sets the components and leaves delivery to
 * Dispatch.
 */
using UnityEngine;
using System.Collections;

public class EventPlayerMoved:NetworkEvent
{
    public Vector3 position;

    public EventPlayerMoved(int playerId, Hashtable info)
        : base(playerId, info)
    {
    }    

	public EventPlayerMoved(int playerId,Vector3 position):base(playerId)
	{
		this.position = position;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, position.x);
        info.Add((byte)1, position.y);
        info.Add((byte)2, position.z);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        // Each key overwrites one axis of the struct field in place, which starts as a zero
        // vector.
        position.x = (float)newInfo[(byte)0];
        position.y = (float)newInfo[(byte)1];
        position.z = (float)newInfo[(byte)2];
    }
}
