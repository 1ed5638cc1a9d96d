/*
 * Moves this object to each weapon-fire hit point. If the weapon has the incendiary or explosive
 * ammo attachment, it bursts the matching emitter and plays a random clip from the matching audio
 * array. Both effects share this transform, so they appear at the same spot.
 */
using UnityEngine;

public class BulletImpactsAmmoEffects : MonoBehaviour 
{		
	public ParticleEmitter incendiaryEmitter;
	public ParticleEmitter explosiveEmitter;
	
	public AudioClip[] incendiaryAudio;
	public AudioClip[] explosiveAudio;

    void Start()
    {
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);	
    }	
	
	void OnLocalEventWeaponFire(LocalEventWeaponFire eventData)
	{		
	    // A miss has no hit point, so there is nothing to show.
	    if (eventData.hit.collider == null)
	        return;
	    // hasAttachment is indexed by the enum's integer value, so it must be at least as long as
	    // the highest attachment type used.
	    bool incendiaryFirepoint = eventData.weaponModel.hasAttachment[(int)AttachmentModel.AttachmentType.IncendiaryAmmo];   
	    bool explosiveFirepoint = eventData.weaponModel.hasAttachment[(int)AttachmentModel.AttachmentType.ExplosiveAmmo];   
		
		Vector3 norm = eventData.hit.normal;
		// Turns local up onto the surface normal so the emitters point out of the struck surface;
		// a normal of (0,0,1) tilts up by 90 degrees toward +z.
		transform.rotation = Quaternion.FromToRotation (Vector3.up, norm);	
		transform.position = eventData.hit.point;
		if( incendiaryFirepoint && incendiaryEmitter != null)
		{
			incendiaryEmitter.Emit((int)incendiaryEmitter.maxEmission);
			// Integer Random.Range excludes its upper bound, so the index stays within
			// 0..Length-1; the array needs at least one clip.
			audio.PlayOneShot(incendiaryAudio[Random.Range(0, incendiaryAudio.Length)]);
		}
		if( explosiveFirepoint && explosiveEmitter != null)
		{ 
			explosiveEmitter.Emit((int)explosiveEmitter.maxEmission);
			audio.PlayOneShot(explosiveAudio[Random.Range(0, explosiveAudio.Length)]);	
		}
	}
}
