/*
 * Plays the attached AudioSource from its start whenever Activate is called.
 */
using UnityEngine;

public class JumpAudio : MonoBehaviour
{
	public void Activate()
	{
		GetComponent<AudioSource>().Play();
	}
}
