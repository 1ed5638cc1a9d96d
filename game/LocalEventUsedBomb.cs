/*
 * Tells listeners whether the local player activated a bomb, dispatching itself on construction.
 */
using UnityEngine;

public class LocalEventUsedBomb : LocalEvent
{
	public bool isActivate;
	public LocalEventUsedBomb( bool isActivate ) : base( PhotonHelper.LocalPlayerId )
	{
		this.isActivate = isActivate;

		this.DispatchThisEvent<LocalEventUsedBomb>( this );
	}
}
