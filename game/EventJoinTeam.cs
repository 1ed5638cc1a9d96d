/*
 * Records a player's move to a team, identified by a byte, as a network event. Value construction
 * dispatches at once. A received Hashtable restores teamId from key 0, which must box a byte.
 */
using UnityEngine;
using System.Collections;

public class EventJoinTeam:NetworkEvent
{
     public EventJoinTeam(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventJoinTeam(int playerId,byte teamId):base(playerId)
	{
		this.teamId = teamId;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, teamId);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        teamId = (byte)newInfo[(byte)0];
    }

    public byte teamId;
}
