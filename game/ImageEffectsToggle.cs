/*
 * Applies graphics settings to this camera: rendering path, post effects and directional-light
 * shadows. It does this at start and again whenever the matching gameplay option changes. A
 * rendering path change also refreshes shadows, because the shadow choice depends on the path.
 */
using UnityEngine;

public class ImageEffectsToggle : MonoBehaviour
{
	public BloomAndFlares bloomAndFlares;
	public DepthOfField depthOfField;
	public LuminanceEdgeBlur luminanceEdgeBlur;
	public MonoBehaviour[] imageEffectShaders;

    void Start()
	{
        EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption, true);

		RefreshRenderinPath();
		
		RefreshImageEffects();
    }
	
	void OnEventGameplayOption(EventGameplayOption e)
	{
		if( e.key == GuiGameplayOptionsTab.Keys.ImageEffects )
		{
			RefreshImageEffects();
		}
		else if( e.key == "RenderingPath" )
		{
			RefreshRenderinPath();
		}
		else if( e.key == "QualityLevel" )
		{
			RefreshShadows();
		}
	}
	
	void RefreshRenderinPath()
	{
		camera.renderingPath = GuiGraphicsTab.GetRenderingPath();

		RefreshShadows();
	}
	
	void RefreshImageEffects()
	{
		bool imageEffects = GuiGraphicsTab.GetImageEffects();

        PostEffectsBase[] postEffects = gameObject.GetComponents<PostEffectsBase>();
        foreach (PostEffectsBase postEffect in postEffects)
        {
            // An effect runs only if its CheckSupport passes and the image-effects setting is on.
            postEffect.enabled = postEffect.CheckSupport() && imageEffects;
        }
	}
	
	void RefreshShadows()
	{
		Light[] lights = (Light[])FindObjectsOfType(typeof(Light));
		foreach( Light light in lights )
		{
			if( light.type == LightType.Directional )
			{
				// Directional shadows are off for forward or vertex-lit rendering or the Simple
				// quality level, and soft otherwise; other light types keep their setting.
				if( GuiGraphicsTab.GetRenderingPath() == RenderingPath.Forward || GuiGraphicsTab.GetRenderingPath() == RenderingPath.VertexLit || GuiGraphicsTab.GetQualityLevel() == QualityLevel.Simple )
				{
					light.shadows = LightShadows.None;
				}
				else
				{
					light.shadows = LightShadows.Soft;
				}
			}
		}
	}
}
