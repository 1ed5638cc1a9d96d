/*
 * Moves the local player's weapon in a walk-driven bob. The bob is found on spawn, cleared on
 * death, and pulled to rest while the Accuracy action is held.
 */
using UnityEngine;

public class WeaponBobbing : MonoBehaviour {
	
	CharacterAnimation m_characterAnim;
	bool m_useAccuracy = false;
	Vector3 m_targetPosition = Vector3.zero;
	
	static readonly Vector3 movementMagnitude =  new Vector3 ( 0.1f , 0.050f , -0.0125f  * 2f );
	/// <summary>
	/// Centres x on zero, so x moves between -0.05 and 0.05.
	/// </summary>
	static readonly Vector3 offset = movementMagnitude / 2f;
	
	void Start ()
	{
		EventManager localPlayerEventManager = EventManagerFactory.GetLocalPlayerEventManager();
		localPlayerEventManager.AddListener<LocalEventPlayerSpawned> ( AfterLocalEventPlayerSpawned , true );
		localPlayerEventManager.AddListener<EventDeath> ( OnEventDeath );
		localPlayerEventManager.AddListener<EventPlayerAction> ( OnEventPlayerAction );
	}
	
	void Update ()
	{
		// After death, or before spawn, Update returns early and the weapon stays where it last
		// was.
		if ( m_characterAnim == null )
		{
			return;
		}
				
		// Doubling the walk time makes x sweep side to side twice per unit of normalized walk
		// time.
		float xRet = Mathf.PingPong ( m_characterAnim.GetNormalizedWalkTime() * 2f , 1);
		m_targetPosition.x = ( xRet * movementMagnitude.x ) - offset.x; 
		
		// This peaks at 1 when x is centred and is 0 at the sides. For example, xRet 0.25 gives x
		// -0.025, y 0.025 and z -0.0125.
		float pingPongValue = Mathf.PingPong(xRet, 0.5f) * 2;
		
		m_targetPosition.y = ( pingPongValue * movementMagnitude.y );
		m_targetPosition.z = ( pingPongValue * movementMagnitude.z );
		
		// Moves about 10 times per second of the way toward the target, which is zero while aiming
		// with the Accuracy action.
		transform.localPosition = Vector3.Lerp( transform.localPosition, m_useAccuracy ? Vector3.zero : m_targetPosition, Time.deltaTime * 10f );
	}
	
	void AfterLocalEventPlayerSpawned ( LocalEventPlayerSpawned eventObject )
	{
		Transform playerT = PhotonHelper.LocalPlayer.physicalPlayer;
		
		// Expects the local player's body to have a child named Graphics whose first child carries
		// the CharacterAnimation.
		m_characterAnim = playerT.FindChild( "Graphics" ).GetChild ( 0 ).GetComponent<CharacterAnimation>();
	}
	
	void OnEventDeath ( EventDeath eventObject )
	{
		m_characterAnim = null;
	}
	
	void OnEventPlayerAction ( EventPlayerAction eventObject )
	{
		if ( eventObject.actionId == EventPlayerAction.ActionTypes.Accuracy )
		{
			m_useAccuracy = eventObject.isKeyDown;
		}
	}
}
