/*
 * Image effect that sets a ramp texture and a single-float rampOffset on the inherited material,
 * then blits source to destination through it.
 */
using UnityEngine;

public class ContrastEffect : ImageEffectBase {
	public Texture  rampTexture;
	public float	rampOffset;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture ("_RampTex", rampTexture);
		material.SetFloat ("_RampOffset", rampOffset);		
		ImageEffects.BlitWithMaterial (material, source, destination);
	}
}
