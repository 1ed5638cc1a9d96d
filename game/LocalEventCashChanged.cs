/*
 * Carries a player's new cash total and dispatches itself as soon as it is constructed.
 */
using UnityEngine;


public class LocalEventCashChanged : LocalEvent
{
	public int newCash;

	public LocalEventCashChanged( int playerId, int newCash ) : base( playerId )
	{
		this.newCash = newCash;

		//Dispatch these messages
		this.DispatchThisEvent<LocalEventCashChanged>( this );
	}
}
