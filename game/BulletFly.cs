using UnityEngine;

public class BulletFly : MonoBehaviour
{
	public AudioClip bulletFlyAudio;
	
    // Play a sound when a bullet hits someone...
    void OnParticleCollision(GameObject e)
    {
		AudioSource.PlayClipAtPoint(bulletFlyAudio, transform.position, UnityEngine.Random.Range(0.5f, 1.0f));
    }
}
