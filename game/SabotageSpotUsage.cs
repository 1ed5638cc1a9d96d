/*
 * Times one player's arm or disarm attempt at a spot and then removes itself. Start registers
 * listeners, flags local use, picks disarm if SabotageMode reports a planted bomb and arm
 * otherwise, plays the matching clip and waits neutralizationTime or bombPlantTime. Only the
 * client whose local player owns the attempt reports the result. Removal comes early on this
 * player's StopUsage at this spot, on any master Activate or Deactivate, or on round over.
 */
using UnityEngine;
using System.Collections;

public class SabotageSpotUsage : MonoBehaviour
{
	public int playerId;
	public byte sabotageSpotID;
	public AudioClip armAudio;
	public AudioClip disarmAudio;
	private SabotageMode.BombEventType planningBombEventType;

	private IEnumerator Start()
	{
		// Register event interest
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventBomb>( OnEventBomb );
		eventManager.AddListener<EventRoundOver>( OnEventRoundOver );

		// Tell the player manager
		if ( playerId == PhotonHelper.LocalPlayerId )
		{
			new LocalEventSabotageUsage( true );
		}

		// Play arm sound
		if ( SabotageMode.GetIsBombPlanted() )
		{
			this.planningBombEventType = SabotageMode.BombEventType.Deactivate;
			this.audio.clip = this.disarmAudio;
		}
		else
		{
			this.planningBombEventType = SabotageMode.BombEventType.Activate;
			this.audio.clip = this.armAudio;
		}

		this.audio.Play();

		// Wait before you can do anything
		float waitSeconds = ( ( SabotageMode.GetIsBombPlanted() ) ? GameSettingsManager.neutralizationTime : GameSettingsManager.bombPlantTime );
		yield return new WaitForSeconds( waitSeconds );

		// Disarm/arm Bomb
		Debug.Log("Bomb is being planted by " + playerId + ", the ID of the local player is: " + PhotonHelper.LocalPlayerId);

		if( playerId == PhotonHelper.LocalPlayerId  )
		{
			new LocalEventUsedBomb( this.planningBombEventType == SabotageMode.BombEventType.Activate );
			// The planted flag sent is true only for an activation, and the event carries the
			// configured BombTimer.
			new EventBomb( PhotonHelper.LocalPlayerId, this.planningBombEventType, this.planningBombEventType == SabotageMode.BombEventType.Activate, this.sabotageSpotID, GameSettingsManager.BombTimer );

			// End game
			if ( PhotonHelper.GetMasterPlayer().playerId == playerId && this.planningBombEventType == SabotageMode.BombEventType.Deactivate )
			{
				// A master player who finishes a disarm also ends the round with SWAT as winner.
				new EventRoundOver( PhotonHelper.LocalPlayerId, (byte)GameLogicTeam.Team.SWAT );

			}
			Debug.Log("Send the EventBomb event");
		}



		// End plating
		this.RemoveUsage();
	}

	protected void OnEventBomb( EventBomb e )
	{
		if ( ( this.sabotageSpotID == e.sabotageSpotID && e.eventType == SabotageMode.BombEventType.StopUsage ) && ( e.playerId == this.playerId ) )
		{
			this.RemoveUsage();
			return;
		}

		// Remove other usages
		if ( e.playerId == PhotonHelper.GetMasterPlayer().playerId && ( e.eventType == SabotageMode.BombEventType.Activate || e.eventType == SabotageMode.BombEventType.Deactivate ) )
		{
			this.RemoveUsage();
		}
	}

	protected void OnEventRoundOver( EventRoundOver e )
	{
		this.RemoveUsage();
	}

	private void RemoveUsage()
	{
		if ( this.playerId == PhotonHelper.LocalPlayerId )
		{
			new LocalEventSabotageUsage( false );
		}

		EventManagerFactory.GetEventManager().RemoveListener<EventBomb>( OnEventBomb );
		EventManagerFactory.GetEventManager().RemoveListener<EventRoundOver>( OnEventRoundOver );

		// Destroying the object also stops the Start coroutine, so an early removal cancels the
		// pending result.
		Destroy( this.gameObject );
	}
}
