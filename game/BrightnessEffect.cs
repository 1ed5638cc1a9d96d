/*
 * Image effect that gives the inherited material a ramp texture and rampOffset in the RGB lanes
 * with alpha zero, then blits source through it.
 */
using UnityEngine;

public class BrightnessEffect : ImageEffectBase {
	public Texture  rampTexture;
	public float	rampOffset;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture ("_RampTex", rampTexture);
		material.SetVector ("_RampOffset", new Vector4 (rampOffset,rampOffset,rampOffset,0.0f));		
		ImageEffects.BlitWithMaterial (material, source, destination);
	}
}
