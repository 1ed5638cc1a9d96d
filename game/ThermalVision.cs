using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ThermalVision : MonoBehaviour
{
	public Shader thermalShader;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Input.GetKeyDown(KeyCode.T) )
		{
			// Objects are redrawn with the subshader matching their RenderType tag; objects
			// without a match are not drawn.
			camera.SetReplacementShader(thermalShader, "RenderType");
		}
		
		if( Input.GetKeyDown(KeyCode.Y) )
		{
			camera.ResetReplacementShader();
		}
	}
}
