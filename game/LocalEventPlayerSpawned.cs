/*
 * Announces a player's spawn position and facing direction, dispatching both as soon as the event
 * is built.
 */
using UnityEngine;

public class LocalEventPlayerSpawned:LocalEvent
{
	public Vector3 position;
	public float direction;

	public LocalEventPlayerSpawned(int playerId,Vector3 position,float direction):base(playerId)
    {
		this.position = position;
		this.direction = direction;
        DispatchThisEvent(this);
    }
}
