/*
 * Announces a player's jump, dispatching it the moment it is constructed.
 */
using UnityEngine;

public class LocalEventJump:LocalEvent
{
    public LocalEventJump(int playerId):base(playerId)
    {
        DispatchThisEvent(this);
    }

}
