/*
 * Sets a fixed small local rotation at start, using one value in the editor and another in built
 * players.
 */
using UnityEngine;

public class MachinegunFixHack : MonoBehaviour {
	
	void Start () 
	{
		if ( Application.isEditor ) 
		{
			transform.localRotation = Quaternion.Euler( new Vector3( 0.4f , 0.5f , 0 ) );
		}
		else
		{
			transform.localRotation = Quaternion.Euler( new Vector3( 1.05f , 0.75f , 0 ) );
		}
	}
}
