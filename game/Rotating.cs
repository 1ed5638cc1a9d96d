/*
 * Spins the object about world up at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Rotating : MonoBehaviour 
{
	public float rotationSpeed = 1.0f;
	
	void Update()
	{
		transform.Rotate(Vector3.up, Time.deltaTime * rotationSpeed);
	}
}
