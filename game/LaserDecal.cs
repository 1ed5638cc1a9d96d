/*
 * Places a decal on the first surface within 500 units along this object's up axis, oriented to
 * the surface normal, and hides the decal when nothing is hit.
 */
using UnityEngine;

public class LaserDecal : MonoBehaviour {

	public Transform laserDecalT;
	public Renderer laserDecalRenderer;
		
	void Update ()
	{
		RaycastHit hit = new RaycastHit();
		
		if ( Physics.Raycast ( transform.position , transform.up , out hit , 500 ) ) 
		{
			laserDecalT.position = hit.point;
			laserDecalT.rotation = Quaternion.LookRotation( hit.normal );
			laserDecalRenderer.enabled = true;
		}
		else
		{
			laserDecalRenderer.enabled = false;
		}
		
	}
}
