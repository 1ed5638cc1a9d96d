using UnityEngine;

/// <summary>
/// Instantiates the firespot prefab as a child of this object
/// </summary>
public class Firespot :MonoBehaviour
{
	
	/// <summary>
	/// The prefab is placed at this object's origin with no rotation, so the firespot follows this
	/// transform exactly.
	/// </summary>
	public GameObject firespotPrefab;	
	
	void Awake() 
	{
		GameObject firespotInstance = ( GameObject )Instantiate( firespotPrefab );
		firespotInstance.transform.parent = transform;
		firespotInstance.transform.localPosition = Vector3.zero;
		firespotInstance.transform.localRotation = Quaternion.identity;
	}
}
