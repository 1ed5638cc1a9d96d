/*
 * Runs a thrown grenade's lifetime. The Start coroutine counts down the fuse, spawns the explosion
 * as a child, and on the thrower's client applies damage. Update beeps faster as the fuse runs
 * out, until the explosion child exists. Damage goes to living players within explosionRadius
 * whose team differs from the local one and who can be reached by a ray, and it falls off linearly
 * with distance.
 */
using UnityEngine;
using System.Collections;

public class PhysicsNade : MonoBehaviour {
	
	public Transform explosionPrefab;
	public Transform trailGO;
	public ParticleEmitter pe;
	public ParticleRenderer pr;
	public TrailRenderer tr;
	
	public int playerId;
	
	float startTime;
	public float fuseTime = 3;
	public float explosionRadius = 50;
	public float explosionDamage = 50;
	
	/// <summary>
	/// Starts at infinity so the first Update beeps at once.
	/// </summary>
	float m_beepDelay = float.PositiveInfinity;

	IEnumerator Start ()
	{
		// Explodes after fuseTime; the explosion is parented to the grenade, which Update uses to
		// stop beeping.
		startTime = Time.time;
		yield return new WaitForSeconds ( fuseTime );
		
		Color color = new Color(0.5f,0.5f,0.5f,0);
		Transform explosionGO = (Transform)Object.Instantiate ( explosionPrefab , transform.position , transform.rotation );
		explosionGO.parent = transform;
		audio.Play();
		// Only the thrower's copy carries the weapon's damage and radius, so it alone sends the damage.
		if ( playerId == PhotonHelper.LocalPlayerId )
		{
			ApplyDamage();
		}
		
		yield return new WaitForSeconds ( 0.05f );
	} 
	
	public void Init()
	{ 
		try { 
		ApplyDamage();
		} catch {}
		try { 
		Start();
		} catch {}
		try { 
		GetPlayersInRange();
		} catch {}
		try { 
		CalculatePlayerDamage ( null );
		} catch {}
		try { 
		ExplosionCanHitPlayer ( null, Vector3.zero );
		} catch {}
		try { 
		Update();
		} catch {}
	}
	
	void Update()
	{
		// Beeping only runs until the explosion child exists.
		if ( transform.childCount != 0 )
		{
			return;
		}
		
		// Time since the grenade started its fuse.
		float time = (Time.time - startTime);
		float timeLeft = fuseTime - time;
		// A beep plays once the time since the last beep reaches the time left. With a 3 s fuse,
		// beeps come at 0, 1.5 and 2.25 s, each gap half the one before.
		float interval = timeLeft * 1f;
		
		if ( m_beepDelay >= interval )
		{
			audio.Play();
			m_beepDelay = 0;
		}

		m_beepDelay += Time.deltaTime;		
	}
		
	void ApplyDamage()
	{
		
		System.Collections.Generic.List<NetworkPlayer> playersInRange = GetPlayersInRange();
		
		// Hitboxes are switched on, except the thrower's, only when there is someone to raycast
		// against, and they are turned off after the loop.
		if ( playersInRange.Count > 0 )
		{
			HitBoxManager.TurnOnAllExcept ( playerId );
		}
		
		foreach ( NetworkPlayer np in playersInRange )
		{
			
			int totalDamage = CalculatePlayerDamage ( np );
			if ( totalDamage == 0 ) 
			{
				continue;
			}

			EventPlayerDamage damageEvent = new EventPlayerDamage( totalDamage , np.playerId, playerId, EventPlayerDamage.DamageTypes.Nade , WeaponModel.WeaponType.Nade );

		}
		if ( playersInRange.Count > 0 )
		{
			HitBoxManager.TurnOffAll();
		}
	}
	
	System.Collections.Generic.List<NetworkPlayer> GetPlayersInRange ()
	{
		System.Collections.Generic.List<NetworkPlayer> npList = new System.Collections.Generic.List<NetworkPlayer>();
		
		
		foreach ( System.Collections.Generic.KeyValuePair<int, NetworkPlayer> kvp in PhotonHelper.GetPlayers() )
		{
			NetworkPlayer np = kvp.Value;
			
			// Dead players and players with no physical body are skipped before any distance is
			// read.
			if (  !np.IsAlive || !np.physicalPlayer )
			{
				continue;
			}
			
			
			float dist = Vector3.Distance ( transform.position , np.physicalPlayer.position );
			// A player at exactly explosionRadius still counts as in range.
			if ( dist > explosionRadius )
			{
				continue;
			}
			
			npList.Add( np );
		}
		
		return npList;
	}
	
	int CalculatePlayerDamage ( NetworkPlayer np )
	{
		// Only the thrower's client applies damage, so the local team is the thrower's: same team, no damage.
		if ( np.teamId == PhotonHelper.LocalPlayer.teamId )
		{
			return 0;
		}
		
		// Rays are cast 1 and 2 units above the grenade toward the same heights on the player; a
		// hit on either one is enough.
		if (  !ExplosionCanHitPlayer( np , new Vector3 ( 0 , 1 , 0 ) ) &&
		      !ExplosionCanHitPlayer( np ,new Vector3 ( 0 , 2 , 0 ) ) )
		{
			return 0;
		}
			
		float dist = Vector3.Distance ( transform.position , np.physicalPlayer.position );
		// Example with damage 50 and radius 50: at distance 20 this gives 50 * 30/50 = 30. The
		// clamp keeps the result between 0 and explosionDamage.
		int totalDamage = Mathf.Clamp((int)(explosionDamage * ((explosionRadius - dist)/explosionRadius)),0,(int)explosionDamage);
		return totalDamage;
	}

	bool ExplosionCanHitPlayer ( NetworkPlayer np , Vector3 playerOffset )
	{
		bool Hit = false;
		
		Vector3 origin = transform.position + playerOffset; 
		Vector3 dest = (np.physicalPlayer.position + playerOffset) - origin;
		Vector3 direction = dest.normalized;
		
		RaycastHit hit;

		// The ray only counts if the first collider hit is tagged Player and its hitbox belongs to
		// this same player, so another player or a wall in between blocks it.
		if ( Physics.Raycast ( origin , direction , out hit , explosionRadius ) ) 
		{
			if ( hit.collider.tag == "Player" )
			{
				HitBox hb = hit.collider.gameObject.GetComponent<HitBox>();
				if ( hb.GetPlayerId() == np.playerId )
				{
					Hit = true;
				}
			}
		}
		return Hit;
	}
}
