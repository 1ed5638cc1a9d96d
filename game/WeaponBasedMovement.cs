/*
 * Sets the player controller's speed multiplier from the weapon model on every weapon switch event
 * of this player.
 */
using UnityEngine;

public class WeaponBasedMovement : MonoBehaviour {
	
	public PlayerController playerController;
	protected int m_playerId = -1;
	
	protected void SetPlayerId ( int playerId )	
	{ 
		m_playerId = playerId; 
	}

	void Start () 
	{
		EventManager eventManager = EventManagerFactory.GetEventManager( m_playerId );
		eventManager.AddListener<LocalEventWeaponSwitch> ( OnLocalEventWeaponSwitch );
	}
	
	void OnLocalEventWeaponSwitch ( LocalEventWeaponSwitch eventObject )
	{
		// The activate flag is ignored. A movement speed of 85 gives a multiplier of 0.85.
		playerController.weaponSpeedMultiplier = eventObject.weaponModel.GetMovementSpeed() / 100f;
	}
}
