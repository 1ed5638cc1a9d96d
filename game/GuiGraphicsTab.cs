/*
 * Builds a Graphics tab that lets the player pick the screen resolution, quality level, image
 * effects, water mode, rendering path and shader LOD from fixed lists. It also stores each choice
 * in PlayerPrefs. Start fills the resolution list, loads the saved choices into static fields,
 * waits one frame, then applies quality and LOD and constructs option events. OnGUITabWindow draws
 * one toggle row per setting. When a toggle reports a change, it writes the new value back and
 * applies or announces it. The static getters let other code read the current choices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiGraphicsTab : BaseTabWindow {
	/// <summary>
	/// Wraps a Resolution so it can sit in an IComparable list. Sorting is by width, then by
	/// height, so 1280x720 comes before 1280x1024.
	/// </summary>
	private class ComparableResolution : System.IComparable {
		public Resolution r;
		
		public ComparableResolution( Resolution r ) {
			this.r = r;
		}
		
		public int CompareTo( object other ) {
			ComparableResolution o = (ComparableResolution)other;
			if( r.width < o.r.width ) {
				return -1;
			} else if( r.width > o.r.width ) {
				return 1;
			} else if( r.height < o.r.height ) {
				return -1;
			} else if( r.height > o.r.height ) {
				return 1;
			} else {
				return 0;
			}
		}
		
		public override string ToString() {
			// Formats the resolution as width x height, for example "1280x720".
			return "" + r.width + "x" + r.height;
		}
	}
	
	/// <summary>
	/// Filled in Start from Screen.resolutions and stays null until then.
	/// </summary>
	private List<System.IComparable> resolutions = null;
	/// <summary>
	/// The current choices are static, so they are shared by every instance and by the static
	/// getters. They are typed IComparable so one MultiToggle call shape fits every list; each
	/// getter casts the value back to its real type.
	/// </summary>
	private static System.IComparable resolution = null;

	private List<System.IComparable> qualityLevels = new List<System.IComparable> {
		QualityLevel.Simple,
		QualityLevel.Good,
		QualityLevel.Beautiful
	};
	private static System.IComparable qualityLevel = QualityLevel.Good;

	private List<System.IComparable> lods = new List<System.IComparable> {
		200,
		300,
		500,
		1000
	};
	private static System.IComparable lod = 500;
	
	private List<System.IComparable> waterModes = new List<System.IComparable> {
		Water.WaterMode.Simple,
		Water.WaterMode.Reflective,
		Water.WaterMode.Refractive
	};
	private static System.IComparable waterMode = Water.WaterMode.Simple;
	
	private List<System.IComparable> imageEffectModes = new List<System.IComparable> {
		false,
		true
	};
	private static System.IComparable imageEffects = false;
	
	private List<System.IComparable> renderingPaths = new List<System.IComparable> {
		RenderingPath.Forward,
		RenderingPath.DeferredLighting
	};
	private static System.IComparable renderingPath = RenderingPath.DeferredLighting;

	private Vector2 scrollPosition = Vector2.zero;
	
	/// <summary>
	/// Runs as a coroutine. Saved values are read before the yield, and the settings are applied
	/// only after one frame has passed.
	/// </summary>
	private IEnumerator Start() {
		ComparableResolution oldResolution = null;

		Resolution defaultResolution = new Resolution();
		defaultResolution.width = PlayerPrefs.GetInt("ResolutionWidth", Screen.currentResolution.width);
		defaultResolution.height = PlayerPrefs.GetInt("ResolutionHeight", Screen.currentResolution.height);
		resolutions = new List<System.IComparable>();
		foreach( Resolution r in Screen.resolutions ) {
			ComparableResolution comparableResolution = new ComparableResolution( r );
			// Keeps only landscape modes at least 800 wide: 1024x768 stays, while 640x480 and
			// 768x1024 are dropped. A kept mode that matches the saved width and height becomes
			// the current choice.
			if( comparableResolution.r.width >= 800 && comparableResolution.r.width > comparableResolution.r.height ) {
				resolutions.Add( comparableResolution );
				if( comparableResolution.r.width == defaultResolution.width && comparableResolution.r.height == defaultResolution.height ) {
					oldResolution = comparableResolution;
				}
			}
		}
		// If no kept mode matches, the current screen resolution is used and written back, so
		// later runs start from it.
		if( oldResolution == null ) {
			oldResolution = new ComparableResolution( Screen.currentResolution );
			PlayerPrefs.SetInt( "ResolutionWidth", oldResolution.r.width );
			PlayerPrefs.SetInt( "ResolutionHeight", oldResolution.r.height );
			
		}
		resolution = oldResolution;
		
		// Enums are stored as ints and cast back here. Image effects are stored as 1 or 0.
		qualityLevel = (QualityLevel)PlayerPrefs.GetInt("QualityLevel", 3);
		imageEffects = PlayerPrefs.GetInt("ImageEffects", 0) == 1 ? true : false;
		waterMode = (Water.WaterMode)PlayerPrefs.GetInt("WaterMode", 0);
		renderingPath = (RenderingPath)PlayerPrefs.GetInt("RenderingPath", 1);
		lod = PlayerPrefs.GetInt("LOD", 500);

		yield return 0;

		QualitySettings.currentLevel = GetQualityLevel();
		new EventGameplayOption("ImageEffects", GetImageEffects().ToString() );
		new EventGameplayOption("WaterMode", GetWaterMode().ToString() );
		new EventGameplayOption("RenderingPath", GetRenderingPath().ToString() );
		Shader.globalMaximumLOD = GetLOD();
	}

	public static Resolution GetResolution() {
		return ((ComparableResolution)resolution).r;
	}

	public static QualityLevel GetQualityLevel() {
		return (QualityLevel)qualityLevel;
	}

	public static int GetLOD() {
		return (int)lod;
	}

	public static Water.WaterMode GetWaterMode() {
		return (Water.WaterMode)waterMode;
	}

	public static bool GetImageEffects() {
		return (bool)imageEffects;
	}
	
	public static RenderingPath GetRenderingPath() {
		return (RenderingPath)renderingPath;
	}
	
	public override string GetTabName() {
		return "Graphics";
	}
	
	public override void OnGUITabWindow() {
		// The horizontal bar is off and the vertical bar is always shown. Each row below follows
		// the same pattern: label, toggle, then save and apply when the toggle returns true.
		scrollPosition = GUILayout.BeginScrollView( scrollPosition, false, true );
		
		GUILayout.Space( 10f );
		GUILayout.BeginHorizontal();

		UnityGUIHelper.ShadowLabel( "Fullscreen Resolution" );
		// A new resolution is only saved here; nothing in this method applies it to the screen.
		if( UnityGUIHelper.MultiToggle( ref resolution, resolutions ) ) {
			PlayerPrefs.SetInt("ResolutionWidth", GetResolution().width );
			PlayerPrefs.SetInt("ResolutionHeight", GetResolution().height );
		}

		GUILayout.EndHorizontal();

		GUILayout.Space( 10f );
		GUILayout.BeginHorizontal();

		UnityGUIHelper.ShadowLabel( "Graphic Quality" );
		// The quality level is saved, applied to QualitySettings at once, and passed to a new
		// EventGameplayOption.
		if( UnityGUIHelper.MultiToggle( ref qualityLevel, qualityLevels ) ) {
			PlayerPrefs.SetInt("QualityLevel", (int)GetQualityLevel() );
			QualitySettings.currentLevel = GetQualityLevel();
			new EventGameplayOption("QualityLevel", GetQualityLevel().ToString() );
		}

		GUILayout.EndHorizontal();

		GUILayout.Space( 10f );
		GUILayout.BeginHorizontal();

		UnityGUIHelper.ShadowLabel( "Image Effects" );
		if( UnityGUIHelper.MultiToggle( ref imageEffects, imageEffectModes ) ) {
			PlayerPrefs.SetInt("ImageEffects", GetImageEffects() ? 1 : 0 );
			new EventGameplayOption("ImageEffects", GetImageEffects().ToString() );
		}

		GUILayout.EndHorizontal();

		GUILayout.Space( 10f );
		GUILayout.BeginHorizontal();

		UnityGUIHelper.ShadowLabel( "Water Quality" );
		if( UnityGUIHelper.MultiToggle( ref waterMode, waterModes ) ) {
			PlayerPrefs.SetInt("WaterMode", (int)GetWaterMode() );
			new EventGameplayOption("WaterMode", GetWaterMode().ToString() );
		}

		GUILayout.EndHorizontal();

		GUILayout.Space( 10f );
		GUILayout.BeginHorizontal();

		UnityGUIHelper.ShadowLabel( "Rendering Method" );
		if( UnityGUIHelper.MultiToggle( ref renderingPath, renderingPaths ) ) {
			PlayerPrefs.SetInt("RenderingPath", (int)GetRenderingPath() );
			new EventGameplayOption("RenderingPath", GetRenderingPath().ToString() );
		}

		GUILayout.EndHorizontal();

		GUILayout.Space( 10f );
		GUILayout.BeginHorizontal();

		UnityGUIHelper.ShadowLabel( "Level Of Detail" );
		// A new LOD takes effect straight away through Shader.globalMaximumLOD, as it does at the
		// end of Start.
		if( UnityGUIHelper.MultiToggle( ref lod, lods ) ) {
			PlayerPrefs.SetInt("LOD", GetLOD() );
			Shader.globalMaximumLOD = GetLOD();
		}

		GUILayout.EndHorizontal();

		GUILayout.Space( 10f );
		GUILayout.EndScrollView();
		GUILayout.Space( 40f );
	}
}
