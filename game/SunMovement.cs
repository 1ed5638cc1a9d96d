/*
 * Moves the object each frame by moveSpeed units per second; pressing L removes its light's
 * cookie.
 */
using UnityEngine;
using System.Collections;

public class SunMovement : MonoBehaviour {

	public Vector3 moveSpeed;
	
	void Start () {
		StartCoroutine(Move());
	}
	
	IEnumerator Move()
	{
		while(true)
		{
			transform.position += moveSpeed * Time.deltaTime;
			
			if (Input.GetKeyDown(KeyCode.L))
			{
				light.cookie = null;
			}
			
			yield return 0;
		}
	}
}
