/*
 * Once at start, writes render-texture and image-effect support and the graphics device name into
 * a text element.
 */
using UnityEngine;

public class RenderTextureTest : MonoBehaviour
{
	public GUIText infoText;

	void Start()
	{
		infoText.text = "Supports Render Textures: " + SystemInfo.supportsRenderTextures
			+ "\nSupports Image Effects: " + SystemInfo.supportsImageEffects
			+ "\nVideo Card: " + SystemInfo.graphicsDeviceName + "\n";
	}

	void Update()
	{
	}
}
