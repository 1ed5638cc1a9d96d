using UnityEngine;

/// <summary>
/// Follow the position of the target 
/// </summary>
public class FollowTransform : MonoBehaviour
{
	public Transform target;
	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public void ClearTarget()
	{
		this.target = null;
	}

	// move to the position of the target
	void LateUpdate () 
	{
		// Runs in LateUpdate so the copy happens after the target has moved this frame. With no
		// target the object stays where it is.
		if (this.target != null) 
		{
			transform.position = target.position;
		}
	}
}
