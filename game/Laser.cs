/*
 * Draws a laser from this object along its up axis to the first surface hit within 10 units, or to
 * full length if nothing is hit. It also fades the laser's lens flare as the main camera moves
 * away.
 */
using UnityEngine;

[RequireComponent ( typeof ( LineRenderer ) )]
[RequireComponent ( typeof ( LensFlare ) )]
public class Laser : MonoBehaviour {

	LineRenderer m_lineRenderer;
	LensFlare m_lensFlare;
	const float dist = 10;
	
	void Start ()
	{
		m_lineRenderer = GetComponent<LineRenderer>();
		m_lensFlare = GetComponent<LensFlare>();
	}
	
	void Update ()
	{
		Vector3 end;
		RaycastHit hit = new RaycastHit();
		
		if ( Physics.Raycast ( transform.position , transform.up , out hit , dist ) ) 
		{
			end = hit.point;
		}
		else
		{
			end = transform.position + transform.up * dist;
		}
		
		// The end point is converted into this object's local space before it is set as line point
		// 0.
		Vector3 localEnd = transform.InverseTransformPoint( end );		
		m_lineRenderer.SetPosition ( 0 , localEnd ) ;
		
		// The line still updates without a main camera; only the flare update is skipped.
		if ( !Camera.main )
		{
			return;
		}
		
		float laserDist = Mathf.Clamp( Vector3.Distance( Camera.main.transform.position, transform.position) , 0, dist );
		// Brightness is 1 at the laser and falls to 0 at 10 units: at 4 units it is 0.6.
		m_lensFlare.brightness = 1 - ( laserDist / dist );
	}

}
