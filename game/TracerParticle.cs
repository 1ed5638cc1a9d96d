/*
 * Fades a tracer line's end from opaque to transparent over startDelay seconds, with a fully
 * transparent start, and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class TracerParticle : MonoBehaviour {
	
	public float startDelay = 0.1f;
	
	IEnumerator Start()
	{
		// startDelay is read when Start begins, so a value set right after Instantiate still
		// applies.
		float timeLeft = startDelay;
		LineRenderer lr = gameObject.GetComponent<LineRenderer>();
		
		Color startColor = Color.white;
		Color endColor = Color.white;
		float startAlpha = 1.0f;
		
		while ( timeLeft > 0 )
		{
			yield return 0;
			endColor.a = Mathf.Lerp ( 0 , startAlpha , timeLeft / startDelay );
			startColor = new Color ( 0 , 0 , 0 , 0 );
			lr.SetColors ( startColor , endColor );
			timeLeft -= Time.deltaTime;
		}
		Destroy ( gameObject );
	}
}
