/*
 * Pulses a lens flare's brightness between minBrightness and maxBrightness, one full pulse per two
 * pulseDurationSeconds.
 */
using UnityEngine;

public class PulsingLensFlare : MonoBehaviour
{
	public LensFlare lensFlare;

	public float minBrightness;

	public float maxBrightness = 1.0f;

	public float pulseDurationSeconds;

	void Update()
	{
		//figure out a 0-1 value
		float pingPong = Mathf.PingPong(Time.time, pulseDurationSeconds) / pulseDurationSeconds;
		lensFlare.brightness = Mathf.Lerp(minBrightness, maxBrightness, pingPong);
	}
}
