/*
 * Draws the gameplay options tab and holds the current option values in static fields that the
 * rest of the game reads. Most controls do not change a field themselves. They BroadcastMessage a
 * Set... message named after a method of GuiGameplayOptionsTabController, which, when it is on
 * this object or a child, updates the static field and PlayerPrefs. The sensitivity and volume
 * sliders are the exception: they write their value directly and then broadcast it. Each pair or
 * group of buttons marks the current value with the "buttonselected" style, so after a broadcast
 * the highlight follows on the next pass.
 */
using UnityEngine;

public class GuiGameplayOptionsTab : BaseTabWindow
{
	/// <summary>
	/// Holds the literal strings "Enabled" or "Disabled", which the buttons below compare by value.
	/// </summary>
	public static string showPlayerNames = "Enabled";

	public float accuracyCameraSensitivity = 0.3f;
	public static float cameraSensitivity = 2.5f;
	/// <summary>
	/// Null until a CameraView value is set. While it is null, neither camera button is
	/// highlighted.
	/// </summary>
	public static string cameraView;
	public static bool invertCamera;
	public static bool showDamageIndicator = true;
	public static bool showFramerate;
	public static bool showPing;
	public static bool showHud;
	/// <summary>
	/// 1 is Small, 2 is Big, 3 is Static and 4 is Stay, matching the buttons in OnGUITabWindow.
	/// </summary>
	public static int crosshairStyle = 1;
	public static bool crouchToggle = true;
	public static bool accuracyToggle = true;

	// EventGameplayOption keys.
	public static class Keys
	{
		public const string ImageEffects = "ImageEffects";
		public const string CameraView = "CameraView";
	}

	Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Returns true while the pause window is visible even if the HUD option is off. With showHud
	/// false and the pause window open, the result is true.
	/// </summary>
	public static bool GetShowHud()
	{
		return showHud || GuiPauseWindow.IsVisible();
	}
	
	public override string GetTabName()
	{
		return "Options";
	}
	
	public override void OnGUITabWindow()
	{
		scrollPosition = GUILayout.BeginScrollView( scrollPosition, false, true );

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Crosshair Style" );
		// The button whose number equals crosshairStyle gets the selected style. Clicking one
		// broadcasts its number, and the receiver stores it.
		if( UnityGUIHelper.ShadowButton( "Small", ( crosshairStyle == 1 ) ? "buttonselected" : "button" ) ) { 
			BroadcastMessage( "SetCrosshairStyle", 1 ); 
		}
		if( UnityGUIHelper.ShadowButton( "Big", ( crosshairStyle == 2 ) ? "buttonselected" : "button" ) ) { 
			BroadcastMessage( "SetCrosshairStyle", 2 ); 
		}
		if( UnityGUIHelper.ShadowButton( "Static", ( crosshairStyle == 3 ) ? "buttonselected" : "button" ) ) { 
			BroadcastMessage( "SetCrosshairStyle", 3 ); 
		}
		if( UnityGUIHelper.ShadowButton( "Stay", ( crosshairStyle == 4 ) ? "buttonselected" : "button" ) ) { 
			BroadcastMessage( "SetCrosshairStyle", 4 ); 
		}
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Camera View" );
		if( UnityGUIHelper.ShadowButton( "First Person", (cameraView == FirstPersonCamera.PreferenceName)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetCameraView", FirstPersonCamera.PreferenceName, SendMessageOptions.DontRequireReceiver ); }
		if( UnityGUIHelper.ShadowButton( "Third Person", (cameraView == ThirdPersonCamera.PreferenceName)?"buttonselected":"button" ) ) { BroadcastMessage( "SetCameraView", ThirdPersonCamera.PreferenceName, SendMessageOptions.DontRequireReceiver ); }
		GUILayout.EndHorizontal();
		
		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Mouse Sensitivity" );
		// Keeping the old value lets the broadcast, and the save it triggers, happen only when the
		// slider actually moved, not on every GUI pass.
		float oldSensitivity = cameraSensitivity;
		// The slider writes cameraSensitivity directly and clamps it to 0.1 through 8. The label
		// shows one decimal, so 2.5 reads "2.5".
		cameraSensitivity = GUILayout.HorizontalSlider( cameraSensitivity, 0.1f, 8, GUILayout.Width(170) );
		GUILayout.Label( cameraSensitivity.ToString("0.0"), GUILayout.Width(50) );
		if( oldSensitivity != cameraSensitivity ) { BroadcastMessage( "SetCameraSensitivity", cameraSensitivity, SendMessageOptions.DontRequireReceiver ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Invert Mouse" );
		if( UnityGUIHelper.ShadowButton( "Disabled", (!invertCamera)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetInvertCamera", false, SendMessageOptions.DontRequireReceiver ); }
		if( UnityGUIHelper.ShadowButton( "Enabled", (invertCamera)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetInvertCamera", true, SendMessageOptions.DontRequireReceiver ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Crouch" );
		// These crouch messages, and the accuracy, framerate, ping and HUD messages below, use
		// Unity's default options, which require a receiver. The camera, sensitivity, volume and
		// name messages pass DontRequireReceiver.
		if( UnityGUIHelper.ShadowButton( "Toggle", (crouchToggle)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetCrouchToggle", true ); }
		if( UnityGUIHelper.ShadowButton( "Hold", (!crouchToggle)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetCrouchToggle", false ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Accuracy" );
		if( UnityGUIHelper.ShadowButton( "Toggle", (accuracyToggle)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetAccuracyToggle", true ); }
		if( UnityGUIHelper.ShadowButton( "Hold", (!accuracyToggle)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetAccuracyToggle", false ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Sound Effect Volume" );
		// The slider applies the volume straight to AudioListener.volume, the global 0 to 1 level.
		// The message only passes the new value on, so it can be saved.
		float oldVolume = AudioListener.volume;
		AudioListener.volume = GUILayout.HorizontalSlider( AudioListener.volume, 0.0f, 1.0f );
		if( AudioListener.volume != oldVolume ) { BroadcastMessage( "SetSoundEffectVolume", AudioListener.volume, SendMessageOptions.DontRequireReceiver ); }
		GUILayout.EndHorizontal();
		
		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Show Framerate" );
		if( UnityGUIHelper.ShadowButton( "Disabled", (!showFramerate)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowFramerate", false ); }
		if( UnityGUIHelper.ShadowButton( "Enabled", (showFramerate)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowFramerate", true ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Show Ping" );
		if( UnityGUIHelper.ShadowButton( "Disabled", (!showPing)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowPing", false ); }
		if( UnityGUIHelper.ShadowButton( "Enabled", (showPing)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowPing", true ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Show HUD" );
		if( UnityGUIHelper.ShadowButton( "Disabled", (!showHud)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowHud", false ); }
		if( UnityGUIHelper.ShadowButton( "Enabled", (showHud)?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowHud", true ); }
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.BeginHorizontal();
		UnityGUIHelper.ShadowLabel( "Show Teammate Names" );
		// The values sent are the same two literals that showPlayerNames is compared with, so the
		// highlight follows whichever one the receiver stores.
		if( UnityGUIHelper.ShadowButton( "Disabled", (showPlayerNames == "Disabled")?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowPlayerNames", "Disabled", SendMessageOptions.DontRequireReceiver ); }
		if( UnityGUIHelper.ShadowButton( "Enabled", (showPlayerNames == "Enabled")?"buttonselected":"button"  ) ) { BroadcastMessage( "SetShowPlayerNames", "Enabled", SendMessageOptions.DontRequireReceiver ); }
		GUILayout.EndHorizontal();
		
		GUILayout.Space( 10 );
		GUILayout.EndScrollView();

		GUILayout.Space(40);
	}
}
