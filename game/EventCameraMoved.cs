/*
 * Carries one player's camera direction as two floats in a network event. The value constructor
 * sets both floats and dispatches at once. The Hashtable constructor only restores them through
 * SetInfo, so nothing is delivered until Dispatch is called. GetInfo and SetInfo share byte keys 0
 * and 1.
 */
using UnityEngine;
using System.Collections;

public class EventCameraMoved:NetworkEvent
{
	public float directionX;
	public float directionY;

    public EventCameraMoved(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventCameraMoved(int playerId,float directionX,float directionY):base(playerId)
	{
        this.directionX = directionX;
        this.directionY = directionY;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, directionX);
        info.Add((byte)1, directionY);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        directionX = (float)newInfo[(byte)0];
        directionY = (float)newInfo[(byte)1];

    }

}
