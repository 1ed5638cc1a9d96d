/*
 * Offers the local player an ammo restock while inside this object's trigger. The component starts
 * disabled, so its Update and OnGUI run only between the local player's trigger enter and exit,
 * and round start or the local player's death switch it off again. While enabled, OnGUI shows a
 * hold-key prompt until the Use key is first held, and Update sends a RestockAmmo player action at
 * most once per ammoUpdateInterval while the key stays down.
 */
using UnityEngine;

public class AmmoSupply : MonoBehaviour
{
	public GUISkin guiSkin;
	public Transform toolTipLocation;

	private const float ammoUpdateInterval = 1.0f;
	private float nextAmmoUpdate;
	private bool standingInPlace = true;

	private void Start()
	{
		enabled = false;

		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventRoundStart>( OnEventRoundStart );
		eventManager.AddListener<EventDeath>( OnEventDeath );
	}

	private void OnEventRoundStart( EventRoundStart e )
	{
		enabled = false;
	}

	private void OnEventDeath( EventDeath e )
	{
		if ( e.victimId == PhotonHelper.LocalPlayerId )
		{
			enabled = false;
		}
	}

	private void OnGUI()
	{
		GUI.skin = guiSkin;

		if ( Camera.main == null )
		{
			return;
		}

		Vector3 toolTipPosition = Camera.main.WorldToScreenPoint( this.toolTipLocation.position );
	
		// Don't show if we are behind the camera
		if ( Vector3.Dot( Camera.main.transform.forward, this.toolTipLocation.position - Camera.main.transform.position ) < 0.0f )
		{
			return;
		}

		if ( standingInPlace )
			UnityGUIHelper.ShadowLabel( new Rect( toolTipPosition.x - 100, Screen.height - toolTipPosition.y - 15, 200f, 30f ), "Hold '" + CustomInput.GetKeyForAction( CustomInput.Action.Use ) + "' to Restock Ammo" );
	}

	private void OnTriggerEnter( Collider coll )
	{
		if ( coll.transform == PhotonHelper.LocalPlayer.physicalPlayer )
		{
			enabled = true;
			standingInPlace = true;
		}
	}

	private void OnTriggerExit( Collider coll )
	{
		if ( coll.transform == PhotonHelper.LocalPlayer.physicalPlayer )
		{
			enabled = false;
		}
	}

	private void Update()
	{
		if ( CustomInput.GetKey(CustomInput.Action.Use) )
		{
			standingInPlace = false;

			// nextAmmoUpdate starts at 0, so the first held frame sends at once; a send at 10.2 s
			// blocks further sends until Time.time passes 11.2 s.
			if ( Time.time > nextAmmoUpdate )
			{
				nextAmmoUpdate = Time.time + ammoUpdateInterval;

				new EventPlayerAction( PhotonHelper.LocalPlayer.playerId, EventPlayerAction.ActionTypes.RestockAmmo, true );
			}
		}
	}
}
