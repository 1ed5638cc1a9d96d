/*
 * Pulls the camera toward a focus target when scenery lies between them. Each frame the camera
 * returns to its rest position, three rays fan out backwards from the focus target, and the
 * nearest hit sets how far the camera moves in.
 */
using UnityEngine;
using System.Linq;

public class CameraBlockedAdjust : MonoBehaviour 
{
	public Transform cameraTarget;
	public Transform blockFocusTarget;
	private Vector3 originalCameraPosition;
	private int noVisualRaycastLayerMask;
	private float blockFocusDistance = 1;
	
	void Start () 
	{
		originalCameraPosition = transform.localPosition;
		blockFocusDistance = Vector3.Distance(transform.position, blockFocusTarget.position);
		// Rays test every layer except 2 and 8.
		noVisualRaycastLayerMask = ~(1 << 2 | 1 << 8);
	}
	
	void Update()
	{
		// Restoring the rest position first keeps each frame's pull from adding to the last one.
		transform.localPosition = originalCameraPosition;
		float backwardsDistance = float.PositiveInfinity;
		float tempDist = float.PositiveInfinity;
		
		{
			RaycastHit hit;
			if (Physics.Raycast(blockFocusTarget.position, -transform.forward, out hit, blockFocusDistance, noVisualRaycastLayerMask))
			{
				backwardsDistance = Vector3.Distance(blockFocusTarget.position, hit.point);
			}
		}
		
		{
			RaycastHit hit;
			// The side rays turn the backward direction by 30 and -50 degrees about world Y, so
			// walls just off the centre line are caught too.
			Vector3 dir = Quaternion.Euler(0,30,0) * -transform.forward;
			if (Physics.Raycast(blockFocusTarget.position, dir, out hit, blockFocusDistance, noVisualRaycastLayerMask))
			{
				tempDist = Vector3.Distance(blockFocusTarget.position, hit.point);
				backwardsDistance = Mathf.Min(tempDist, backwardsDistance);
			}
		}
		
		{
			RaycastHit hit;
			Vector3 dir = Quaternion.Euler(0,-50,0) * -transform.forward;
			if (Physics.Raycast(blockFocusTarget.position, dir, out hit, blockFocusDistance, noVisualRaycastLayerMask))
			{
				tempDist = Vector3.Distance(blockFocusTarget.position, hit.point);
				backwardsDistance = Mathf.Min(tempDist, backwardsDistance);
			}
		}
		
		// Any ray that hit something pulls the camera in, by the nearest hit.
		if (backwardsDistance < blockFocusDistance)
		{
			// With a focus distance of 5 and the nearest hit at 2, the camera moves 3 toward the
			// target.
			float towardTargetDistance = blockFocusDistance - backwardsDistance;
			Vector3 towardsCam = blockFocusTarget.position - transform.position;
			towardsCam = towardsCam.normalized;
			towardsCam = towardsCam * towardTargetDistance;
			transform.position += towardsCam;
		}
	}
}
