// Stand-in for Unity's Standard Assets image effects: the bases and the effects the game names, as state holders (the blit is recorded by Graphics).
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	// Turns itself off where image effects or the shader are not supported.
	protected virtual void Start()
	{
		if (!SystemInfo.supportsImageEffects || shader == null || !shader.isSupported)
		{
			enabled = false;
		}
	}

	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material)
		{
			DestroyImmediate(m_Material);
		}
	}
}

public static class ImageEffects
{
	public static void BlitWithMaterial(Material material, RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}

[RequireComponent(typeof(Camera))]
public class PostEffectsBase : MonoBehaviour
{
	public bool CheckSupport()
	{
		return SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures;
	}
}

public class BloomAndFlares : PostEffectsBase { }

public class BloomAndLensFlares : PostEffectsBase { }

public class DepthOfField : PostEffectsBase { }

public class LuminanceEdgeBlur : PostEffectsBase { }

public class AntialiasingAsPostEffect : PostEffectsBase { }

public class Vignetting : PostEffectsBase
{
	public Shader vignetteShader;
	public float chromaticAberration = 0.2f;
	public float blur = 0.8f;
}

public class GrayscaleEffect : ImageEffectBase { }
