/*
 * Dispatches, under the local player's id, whether sabotage was turned on or off.
 */
using UnityEngine;

public class LocalEventSabotageUsage : LocalEvent
{

	public bool isActivate = false;

	public LocalEventSabotageUsage(bool isActivate) : base(PhotonHelper.LocalPlayerId)
	{
		this.isActivate = isActivate;
		DispatchThisEvent(this);
	}
}
