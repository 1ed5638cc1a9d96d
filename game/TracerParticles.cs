/*
 * Spawns a tracer line for each fire event of one player. The line runs from this object to the
 * shot's target, except when a silencer is fitted without incendiary ammo.
 */
using UnityEngine;

public class TracerParticles : MonoBehaviour {
	
	public GameObject TracerLinePrefab;	
	
	protected int m_playerId = -1;
	
	protected void SetPlayerId ( int playerId )
	{
		m_playerId = playerId;
	}
	
	void Start () 
	{
		EventManager eventManager = null;
		
		// -1 means no player id was set before Start, so the local player's event manager is used.
		if ( m_playerId == -1 )
		{
			eventManager = EventManagerFactory.GetLocalPlayerEventManager();
		}
		else
		{
			eventManager = EventManagerFactory.GetEventManager( m_playerId );
		}
		
		eventManager.AddListener<LocalEventWeaponFire> ( OnEventPlayerFiredBullet );
	}
	
	void OnEventPlayerFiredBullet ( LocalEventWeaponFire eventObject )
	{
		if (  !gameObject.active )
		{
			return;
		}
		
		// A silenced weapon gets no tracer unless it has incendiary ammo.
		bool hasIncendiaryAmmo = eventObject.weaponModel.hasAttachment[(byte)AttachmentModel.AttachmentType.IncendiaryAmmo];
		bool hasSilencer = eventObject.weaponModel.HasSilencer();
		
		if ( !hasIncendiaryAmmo && hasSilencer )
		{
			return;
		}
		
		// The prefab needs a line with four points and a TracerParticle component, because both
		// are used below.
		GameObject tracerGO = (GameObject)GameObject.Instantiate ( TracerLinePrefab , Vector3.zero , Quaternion.identity );
		LineRenderer lr = tracerGO.GetComponent<LineRenderer>();
		
		lr.SetPosition ( 0 , transform.position );
		// The middle points sit at 10% and 90% of the way to the target.
		lr.SetPosition ( 1 , Vector3.Lerp( transform.position , eventObject.target , 0.1f ) );
		lr.SetPosition ( 2 , Vector3.Lerp( transform.position , eventObject.target , 0.9f ) );
		lr.SetPosition ( 3 , eventObject.target );
		
		// Incendiary ammo without a silencer makes the tracer last 0.3 s.
		if ( hasIncendiaryAmmo && !hasSilencer )
		{
			tracerGO.GetComponent<TracerParticle>().startDelay = 0.3f;
		}
	}
}
