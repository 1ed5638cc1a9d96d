/*
 * Implements a melee weapon. Only the owning local client checks for hits, and at most one enemy
 * player per swing is damaged.
 */
using UnityEngine;

public class Melee : BaseWeapon {

	public Transform meleeTarget;
			
	protected override void FireBullet ()
	{
		if ( PhotonHelper.LocalPlayer.playerId == playerId ) 
		{
			Vector3 meleeTargetPos = meleeTarget.position;
			// Hitboxes other than the attacker's are on only for the overlap query, and are turned
			// off again right after it.
			HitBoxManager.TurnOnAllExcept ( playerId );
			// Hits are any colliders within 1 unit of the melee target point.
			Collider[] hitColliders = Physics.OverlapSphere ( meleeTargetPos , 1.0f );
			HitBoxManager.TurnOffAll();
			for ( int i = 0 ; i < hitColliders.Length ; ++i ) 
			{
				if ( hitColliders[i].tag == "Player" )
				{
					HitBox hb = hitColliders[i].gameObject.GetComponent<HitBox>();
					if ( hb != null )
					{
						if ( hb.GetPlayerId() != PhotonHelper.LocalPlayer.playerId )
						{
							NetworkPlayer np = PhotonHelper.GetPlayer( hb.GetPlayerId() );
							if ( np != null )
							{
								// Players on the same team take no
								// melee damage.
								if ( np.teamId != PhotonHelper.LocalPlayer.teamId )
								{		
									// Melee always deals the weapon's head damage. The break stops
									// the loop after the first enemy hit.
									EventPlayerDamage damageEvent = new EventPlayerDamage( weaponModel.GetDamageHead() , hb.GetPlayerId() , PhotonHelper.LocalPlayer.playerId, EventPlayerDamage.DamageTypes.Melee , WeaponModel.WeaponType.Melee );
									break;
								}
							}
						}
					}
				}
			}
		}
		
		// The fire event is built for every client's copy, not only the local owner's, with a
		// target one unit ahead of the melee point.
		LocalEventWeaponFire e = new LocalEventWeaponFire( playerId, weaponModel, meleeTarget.position, meleeTarget.position + transform.forward, new RaycastHit() );
		// Sets the magazine count back to 10 on every swing, for local and remote copies alike.
		weaponModel.SetMagazineAmmoRemaining ( 10 );
	
	}
	
	protected override void Reload ()
	{
		
	}
}
