/*
 * Throws grenades. On the local owner's client, firing waits for the throw delay and then builds a
 * spawn event with position, velocity and fuse time. Every copy that listens for that event
 * creates a physics grenade. Only the thrower's grenade receives the weapon's damage and radius.
 * Once the magazine is empty during a waiting or running round, a slot-3 player action event is
 * built.
 */
using UnityEngine;
using System.Collections;

public class Nade : BaseWeapon {

	public Transform nadeTarget;
	public Transform physicsNadePrefab;
	static int m_errorCount = 1;

	protected override void Start ()
	{
		base.Start();
		
		// Spawn events are handled through this player's event manager, so the handler runs for
		// this player's throws.
		EventManager em = EventManagerFactory.GetEventManager( playerId );
		em.AddListener<EventSpawnPhysicsNade> ( OnEventSpawnPhysicsNade );
	}
	
	public void init()
	{
		try { 
		Start();
		}
		catch {}
		
		try { 
		FireBullet();
		}
		catch {}
		try { 
		SpawnPhysicsNadeCoroutine();
		}
		catch {}
		try { 
		OnEventSpawnPhysicsNade(null);
		}
		catch {}
		
		
	}
	
	protected override void FireBullet ()
	{
		LocalEventWeaponFire e = new LocalEventWeaponFire( playerId, weaponModel, nadeTarget.position , nadeTarget.position + transform.forward , new RaycastHit() );

		if ( playerId == PhotonHelper.LocalPlayerId ) 
		{
			StartCoroutine( SpawnPhysicsNadeCoroutine() );
		}
	}
	
	protected IEnumerator SpawnPhysicsNadeCoroutine ()
	{			
		yield return new WaitForSeconds( weaponModel.GetThrowDelay() );
		
		// Velocity comes from the weapon target's forward axis times throw power, captured after
		// the throw delay and not at the moment of firing.
		Vector3 velocity = weaponTarget.forward * weaponModel.GetThrowPower();
		new EventSpawnPhysicsNade( playerId , nadeTarget.position , velocity , weaponModel.GetExplosionTimer() );
		
		// The ammo check waits one fixed update after the spawn event.
		yield return new WaitForFixedUpdate();
		
		if ( weaponModel.GetMagazineAmmoRemaining() <= 0 )
		{
			if ( BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress || BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.Waiting )
			{
				EventPlayerAction slotEvent = new EventPlayerAction( PhotonHelper.LocalPlayer.playerId , EventPlayerAction.ActionTypes.Slot_3 , true );
			}
		}
	}
	
	protected void OnEventSpawnPhysicsNade ( EventSpawnPhysicsNade eventObject )
	{
		Transform nade = (Transform)Object.Instantiate ( physicsNadePrefab , eventObject.position , Quaternion.identity );
		nade.rigidbody.velocity = eventObject.velocity;
		// Each grenade gets a random spin axis at 10 units of angular speed.
		nade.rigidbody.angularVelocity = Random.onUnitSphere * 10;
		
		PhysicsNade pNade = nade.GetComponent<PhysicsNade>();
		
		pNade.playerId = eventObject.playerId;
		pNade.fuseTime = eventObject.fuseTime;
		
		// Copies of other players' grenades keep the prefab's damage and radius.
		if ( pNade.playerId == PhotonHelper.LocalPlayerId )
		{
			// If the weapon model is missing, the grenade is destroyed before it can count down,
			// and a static counter shared by all instances records how often this happens.
			if ( weaponModel ==  null )
			{
				Object.Destroy ( nade.gameObject );
				Console.Log ( "Nade is not thrown because the weapon is not setup yet, times happened: " + m_errorCount++ );
				return;
			}
			
			pNade.explosionDamage = weaponModel.GetDamageBody();
			pNade.explosionRadius = weaponModel.GetExplosionRange();
		}
	}
	
	
	protected override void Reload ()
	{
		
	}
}
