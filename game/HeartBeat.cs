/*
 * Loops a heartbeat while health is below 25, growing louder and faster as health falls, and stops
 * once health is 25 or more.
 */
using UnityEngine;

public class HeartBeat : MonoBehaviour
{
	public Health health;

	void Update()
	{
		if (health.GetHealth() < 25f)
		{
			// At 0 health, volume is 1 and pitch 2. At 12.5 health, they are 0.875 and 1.5.
			GetComponent<AudioSource>().volume = Mathf.Lerp(1f, 0.75f, health.GetHealth() / 25f);
			GetComponent<AudioSource>().pitch = Mathf.Lerp(2f, 1f, health.GetHealth() / 25f);
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Play();
			}
		}
		else if (GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
		}
	}
}
