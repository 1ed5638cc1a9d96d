using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DarkNoise : MonoBehaviour
{
	public float grainIntensity = 0.5f;  // Darkness of noise pattern.
	public float grainSize = 1.0f;        // Size of noise pattern relative to image.
	public Texture grainTexture;          // Noise pattern texture.
	public Shader darkNoiseShader;        // Shader for adding dark noise.
	private Material darkNoiseMaterial;   
	
	protected void Start()
	{
		// Without image effect support OnRenderImage would fail, so the component turns itself
		// off.
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		
		if (darkNoiseShader == null)
		{
			Debug.Log("Noise shader is not set up! Disabling noise effect.");
			enabled = false;
		}
		else if (!darkNoiseShader.isSupported)
		{
			enabled = false;
		}

	}
	
	// Creates a private material used to the effect
	protected Material material
	{
		get
		{
			if (darkNoiseMaterial == null)
			{
				// Created lazily on first render, after Start has checked the shader.
				darkNoiseMaterial = new Material(darkNoiseShader);
				// HideAndDontSave keeps the material out of the scene, so it must be destroyed by
				// hand in OnDisable.
				darkNoiseMaterial.hideFlags = HideFlags.HideAndDontSave;				
			}
			return darkNoiseMaterial;
		}
	}
	
	protected void OnDisable()
	{
		if (darkNoiseMaterial)
		{
			DestroyImmediate(darkNoiseMaterial);
		}
	}
	
	private void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		Material mat = material;
		
		mat.SetTexture("_GrainTex", grainTexture);
		
		// Scale for tiling the noise uint32 texture
		float invGrainSize = 1 / grainSize;
		// Tiles per screen, e.g. a 1024-pixel-wide screen with a 256-pixel texture and grainSize 2
		// gives 1024/256*0.5 = 2.
		float grainScaleX = Screen.width / (0.0f + grainTexture.width) * invGrainSize;
		float grainScaleY = Screen.height / (0.0f + grainTexture.height) * invGrainSize;
		// The first two components are the offset and stay at 0; the last two are the tiling
		// scale.
		mat.SetVector("_GrainOffsetScale", new Vector4(0, 0, grainScaleX, grainScaleY));
		mat.SetVector("_Intensity", new Vector4(grainIntensity, 0, 0, 0));

		Graphics.Blit(src, dst, mat);
	}
}
