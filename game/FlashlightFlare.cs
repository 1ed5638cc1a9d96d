/*
 * Scales this object's lens flare every frame by camera distance and two viewing angles, so it is
 * brightest when near, looked at, and aimed back at the main camera.
 */
using UnityEngine;

[RequireComponent ( typeof( LensFlare ) ) ]
public class FlashlightFlare : MonoBehaviour {

	const float m_maxDistance = 30f;
	LensFlare m_lensFlare;
	float m_lensFlareBrightness = 3f;
	float m_dotModifierAmount = 25f;
	
	void Start () 
	{		
		m_lensFlare = GetComponent<LensFlare>();
	}
	
	void Update () 
	{
		if ( Camera.main == null )
		{
			return;
		}
		
		float dist = Mathf.Clamp( Vector3.Distance( Camera.main.transform.position, transform.position) , 0, m_maxDistance );
		// Brightness falls off linearly with distance: at 15 units it is (1 - 15/30) * 3 = 1.5,
		// and at 30 or more it is 0.
		m_lensFlare.brightness = ( 1 - ( dist / m_maxDistance ) ) * m_lensFlareBrightness;
		
		Vector3 dirToFlashlight = ( transform.position - Camera.main.transform.position ).normalized;
		
		float dot = Mathf.Clamp01( Vector3.Dot ( Camera.main.transform.forward , dirToFlashlight ) );
		// The 25th power narrows the cone sharply: a dot of 0.9 scales brightness by about 0.07,
		// and a negative dot clamps to 0.
		m_lensFlare.brightness *= Mathf.Pow( dot, m_dotModifierAmount );
		
		// The dot is negated, so this is 1 only when the flashlight points straight back at the
		// camera.
		float dot2 = Mathf.Clamp01( Vector3.Dot( Camera.main.transform.forward , transform.forward ) * -1 );
		m_lensFlare.brightness *= Mathf.Pow( dot2, m_dotModifierAmount );
	}
}
