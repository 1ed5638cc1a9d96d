/*
 * Copies the first person camera's position and rotation onto this object after each frame's
 * updates.
 */
using UnityEngine;

public class WeaponPosition:
MonoBehaviour
{
	public GameObject firstPersonCameraGO;
	
	void LateUpdate()
	{
		//Follow the first person camera
		this.transform.position = this.firstPersonCameraGO.transform.position;
		this.transform.rotation = this.firstPersonCameraGO.transform.rotation;
	}
}
