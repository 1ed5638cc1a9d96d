/*
 * Applies the mesh and material given at spawn, then removes itself after ten seconds only during
 * the Waiting round state.
 */
using UnityEngine;
using System.Collections;

public class Ragdoll : MonoBehaviour {
	
	public SkinnedMeshRenderer myRenderer;
	public Mesh customMesh;
	public Material customMaterial;
	
	
	IEnumerator Start ()
	{
		// Runs after the spawner has set these fields in the same frame.
		myRenderer.sharedMesh = customMesh;
		myRenderer.material = customMaterial;
		
		// Only during Waiting is the ragdoll removed after 10 seconds.
		if (BaseRoundMode.GetRoundState () == BaseRoundMode.RoundState.Waiting)
		{
			yield return new WaitForSeconds (10.0f);
			Destroy (gameObject);
			
		}
		
	}
}
