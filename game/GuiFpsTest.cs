/*
 * Drives an in-game graphics test panel. OnButtonClick matches a clicked GuiFpsTestButton against
 * the fields by reference and routes it to a handler. The handler steps one setting to its next
 * value, applies it to the camera, shaders or render settings, and writes the new state into that
 * button's guiText. The private fields keep each setting's current value between clicks. Start
 * clicks most buttons once so every label is filled, then starts a per-frame coroutine that
 * toggles the cursor lock.
 */
using UnityEngine;
using System.Collections;

public class GuiFpsTestButton:MonoBehaviour
{
}

public class GuiFpsTest:MonoBehaviour
{
	public Camera					cam;

	public GuiFpsTestButton			buttonRendering;
	public GuiFpsTestButton			buttonQuality;
	public GuiFpsTestButton			buttonLevelOfDetail;
	public GuiFpsTestButton			buttonResolution;
	public GuiFpsTestButton			buttonExitFullscreen;
	public GuiFpsTestButton			buttonWaterQuality;
	public GuiFpsTestButton			buttonAntiAliasing;
	public GuiFpsTestButton			buttonBloom;
	public GuiFpsTestButton			buttonFog;

	/// <summary>
	/// Index into Screen.resolutions of the last chosen mode; it starts at 0, so the first
	/// resolution click selects index 1.
	/// </summary>
	int								resolutionIndex;
	bool							fogEnabled = false;
	RenderingPath					renderingPath = RenderingPath.Forward;
	int								levelOfDetail = 500;
	WaterQuality					waterQuality = WaterQuality.Medium;
	Water.WaterMode					waterMode = Water.WaterMode.Refractive;
	bool							antiAliasingEnabled = true;
	bool							bloomEnabled = true;

	///////////////////////////////////////////////////////////////////////////////

	void Start(
	)
	{
		// Each call advances its setting one step from its initializer. Forward becomes
		// DeferredLighting, LOD 500 becomes 1000 and Refractive becomes Simple; anti-aliasing and
		// bloom turn off and fog turns on. Resolution and exit-fullscreen are not clicked, so the
		// screen mode is left alone.
		OnButtonClick(buttonRendering);
		OnButtonClick(buttonQuality);
		OnButtonClick(buttonLevelOfDetail);
		OnButtonClick(buttonWaterQuality);
		OnButtonClick(buttonAntiAliasing);
		OnButtonClick(buttonBloom);
		OnButtonClick(buttonFog);

		StartCoroutine(UpdateCoroutine());
	}

	IEnumerator UpdateCoroutine(
	)
	{
		while (true)
		{
			if (Input.GetKeyDown(KeyCode.Space))
				Screen.lockCursor = !Screen.lockCursor;

			// Yielding 0 resumes next frame, so the Space key is polled once per frame.
			yield return 0;
		}
	}

	void OnButtonClick(
		GuiFpsTestButton b
	)
	{
		     // A button matching no field does nothing, and buttonWaterQuality is handled by
		     // OnClick_ButtonWaterMode.
		     if (b == buttonRendering)				OnClick_ButtonRendering(b);
		else if (b == buttonQuality)					OnClick_ButtonQuality(b);
		else if (b == buttonLevelOfDetail)				OnClick_ButtonLevelOfDetail(b);
		else if (b == buttonResolution)					OnClick_ButtonResolution(b);
		else if (b == buttonExitFullscreen)				OnClick_ButtonExitFullscreen(b);
		else if (b == buttonWaterQuality)				OnClick_ButtonWaterMode(b);
		else if (b == buttonAntiAliasing)				OnClick_ButtonAntiAliasing(b);
		else if (b == buttonBloom)						OnClick_ButtonBloom(b);
		else if (b == buttonFog)						OnClick_ButtonFog(b);
	}

	void OnClick_ButtonRendering(
		GuiFpsTestButton b
	)
	{
		// Cycles DeferredLighting to VertexLit to Forward and back; any other path is kept as is
		// but still applied to the camera.
		switch (renderingPath)
		{
		case RenderingPath.DeferredLighting:			renderingPath = RenderingPath.VertexLit;		break;
		case RenderingPath.VertexLit:					renderingPath = RenderingPath.Forward;			break;
		case RenderingPath.Forward:						renderingPath = RenderingPath.DeferredLighting;	break;
		}
		cam.renderingPath = renderingPath;
		b.guiText.text = "Rendering Method: " + renderingPath;
	}

	void OnClick_ButtonQuality(
		GuiFpsTestButton b
	)
	{
	}

	void OnClick_ButtonLevelOfDetail(
		GuiFpsTestButton b
	)
	{
		// Steps through 100, 150, 200, 250, 300, 400, 500 and 1000, then wraps to 100; a value
		// outside this table is kept and re-applied unchanged.
		switch (levelOfDetail)
		{
		case	1000:	levelOfDetail = 100;			break;
		case	100:	levelOfDetail = 150;			break;
		case	150:	levelOfDetail = 200;			break;
		case	200:	levelOfDetail = 250;			break;
		case	250:	levelOfDetail = 300;			break;
		case	300:	levelOfDetail = 400;			break;
		case	400:	levelOfDetail = 500;			break;
		case	500:	levelOfDetail = 1000;			break;
		}

		Shader.globalMaximumLOD = levelOfDetail;
		b.guiText.text = "Level of Detail: " + levelOfDetail;
	}

	void OnClick_ButtonResolution(
		GuiFpsTestButton b
	)
	{
		Resolution[] r = Screen.resolutions;
		// Mathf.Repeat wraps the index: with 3 modes, index 2 plus 1 gives Repeat(3, 3) = 0, shown
		// as [1/3].
		resolutionIndex = (int)Mathf.Repeat(resolutionIndex + 1, r.Length);
		b.guiText.text = "Resolution: [" + (resolutionIndex + 1) + "/" + r.Length + "] " + r[resolutionIndex].width + "x" + r[resolutionIndex].height;
		// The chosen mode is always applied as fullscreen.
		Screen.SetResolution(r[resolutionIndex].width, r[resolutionIndex].height, true);
	}

	void OnClick_ButtonExitFullscreen(
		GuiFpsTestButton b
	)
	{
		Screen.fullScreen = false;
	}

	void OnClick_ButtonWaterQuality(
		GuiFpsTestButton b
	)
	{
		var waterEnumValue = new System.Collections.Generic.List<WaterQuality>()
			{
				WaterQuality.Low,
				WaterQuality.Medium,
				WaterQuality.High,
			};

		int i = waterEnumValue.IndexOf(waterQuality);
		Debug.Log(i + " " + waterQuality);
		i = (int)Mathf.Repeat(i + 1, waterEnumValue.Count);
		waterQuality = waterEnumValue[i];
		b.guiText.text = "Water Quality: [" + (i + 1) + "/" + waterEnumValue.Count + "] " + waterEnumValue[i];

		new EventGameplayOption("WaterQuality", waterQuality.ToString());
	}

	void OnClick_ButtonWaterMode(
		GuiFpsTestButton b
	)
	{
		var waterModeValue = new System.Collections.Generic.List<Water.WaterMode>()
			{
				Water.WaterMode.Simple,
				Water.WaterMode.Reflective,
				Water.WaterMode.Refractive,
			};

		// IndexOf returns -1 for a mode not in the list, which then steps to index 0 (Simple);
		// from Refractive at index 2, Repeat(3, 3) also gives 0.
		int i = waterModeValue.IndexOf(waterMode);
		i = (int)Mathf.Repeat(i + 1, waterModeValue.Count);
		waterMode = waterModeValue[i];
		b.guiText.text = "Water Mode: [" + (i + 1) + "/" + waterModeValue.Count + "] " + waterModeValue[i];

		new EventGameplayOption("WaterMode", waterMode.ToString());
	}

	void OnClick_ButtonAntiAliasing(
		GuiFpsTestButton b
	)
	{
		antiAliasingEnabled = !antiAliasingEnabled;

		// The effect is looked up on Camera.main, not on cam, so the main camera must carry an
		// AntialiasingAsPostEffect for this toggle to work.
		var ppaaComponent = Camera.main.GetComponent<AntialiasingAsPostEffect >();
		ppaaComponent.enabled = antiAliasingEnabled;

		b.guiText.text = "Anti-Aliasing: " + antiAliasingEnabled;
	}

	void OnClick_ButtonBloom(
		GuiFpsTestButton b
	)
	{
		bloomEnabled = !bloomEnabled;

		// Same Camera.main lookup as anti-aliasing; BloomAndLensFlares must be on that camera.
		var bloomComponent = Camera.main.GetComponent<BloomAndLensFlares>();
		bloomComponent.enabled = bloomEnabled;

		b.guiText.text = "Bloom: " + bloomEnabled;
	}

	void OnClick_ButtonFog(
		GuiFpsTestButton b
	)
	{
		fogEnabled = !fogEnabled;
		RenderSettings.fog = fogEnabled;

		b.guiText.text = "Fog: " + fogEnabled;
	}
}
