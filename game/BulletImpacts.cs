/*
 * Moves this effect object to each weapon hit whose collider tag matches its own, turns its up
 * axis to the surface normal, bursts every emitter at its maximum emission and plays one random
 * impact clip.
 */
using UnityEngine;

public class BulletImpacts : MonoBehaviour
{
    public AudioClip[] bulletImpactAudioClips;
    public ParticleEmitter[] particleEmitters;

    private void Start()
    {
        EventManager eventManager = EventManagerFactory.GetEventManager();
        eventManager.AddListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);
    }

    private void OnLocalEventWeaponFire(LocalEventWeaponFire e)
    {
        if (e.hit.collider == null || e.hit.collider.gameObject.tag != this.gameObject.tag)
            return;

        Vector3 surfaceNormal = e.hit.normal;
        transform.rotation = Quaternion.FromToRotation(Vector3.up, surfaceNormal);
        transform.position = e.hit.point;

        foreach (ParticleEmitter emitter in particleEmitters)
        {
            emitter.Emit((int)emitter.maxEmission);
        }

        // Needs an AudioSource and at least one clip; Range with int bounds excludes the upper
        // value, so the index stays in bounds.
        if (audio != null && bulletImpactAudioClips.Length > 0)
        {
            audio.PlayOneShot(bulletImpactAudioClips[UnityEngine.Random.Range(0, bulletImpactAudioClips.Length)]);
        }
    }
}
