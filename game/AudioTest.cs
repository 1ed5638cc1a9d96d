/*
 * Plays gunAudioClip every frame that key is held, waiting 0.1 seconds after each shot to limit
 * the firing rate.
 */
using UnityEngine;
using System.Collections;

public class AudioTest : MonoBehaviour
{	
	public AudioClip gunAudioClip;
	
	public string key = string.Empty;

	void Start()
	{
		StartCoroutine(WeaponCoroutine());
	}

	IEnumerator WeaponCoroutine()
	{
		while (true)
		{
			if (Input.GetKey(key))
			{
				audio.PlayOneShot(gunAudioClip);
				
				yield return new WaitForSeconds(.1f);
			}

			yield return 0;
		}
	}

}
