/*
 * Loads saved gameplay options from PlayerPrefs in Awake or on Refresh, and passes each one
 * through the same Set... method that GuiGameplayOptionsTab reaches by broadcast. Each setter
 * writes a static field of GuiGameplayOptionsTab and the matching PlayerPrefs key. Some setters
 * also create an EventGameplayOption carrying the option name and its value as a string.
 */
using UnityEngine;

public class GuiGameplayOptionsTabController : MonoBehaviour
{
	public GuiGameplayOptionsTab guiGameplayOptions;

	void Awake()
	{
		Refresh();
	}

	public void Refresh()
	{
		// The fallbacks used when a key is absent match the tab's initial static values, for
		// example a sensitivity of 2.5. Refresh also writes each loaded value back to PlayerPrefs.
		SetShowPlayerNames( PlayerPrefs.GetString( "ShowPlayerNames", "Enabled" ) );
		SetCameraView( PlayerPrefs.GetString( "CameraView", FirstPersonCamera.PreferenceName) );
		SetCameraSensitivity( PlayerPrefs.GetFloat( "CameraSensitivity", 2.5f) );
		// Booleans are stored as 1 or 0. Any stored int other than 1 reads as false.
		SetInvertCamera( PlayerPrefs.GetInt( "InvertCamera", 0 ) == 1 );
		SetSoundEffectVolume( PlayerPrefs.GetFloat( "AudioVolume", 1.0f ) );
		SetShowFramerate( PlayerPrefs.GetInt( "ShowFramerate", 0 ) == 1 );
		SetShowPing( PlayerPrefs.GetInt( "ShowPing", 0 ) == 1 );
		SetShowHud( PlayerPrefs.GetInt( "ShowHud", 1 ) == 1 );
		SetCrosshairStyle( PlayerPrefs.GetInt( "CrosshairStyle", 1 ) );
		SetCrouchToggle( PlayerPrefs.GetInt( "CrouchToggle", 1 ) == 1 );
		SetAccuracyToggle( PlayerPrefs.GetInt( "AccuracyToggle", 1 ) == 1 );
	}

	public void SetShowPlayerNames( string value )
	{
		GuiGameplayOptionsTab.showPlayerNames = value;
		PlayerPrefs.SetString( "ShowPlayerNames", value );
	}
	
	public void SetCameraView( string value )
	{
		GuiGameplayOptionsTab.cameraView = value;
		PlayerPrefs.SetString( "CameraView", value );
		
		// The event object is created only for what its constructor does and is not kept.
		new EventGameplayOption("CameraView", value);
	}

	public void SetCameraSensitivity( float value )
	{
		GuiGameplayOptionsTab.cameraSensitivity = value;
		new EventGameplayOption("CameraSensitivity", value.ToString());
		PlayerPrefs.SetFloat( "CameraSensitivity", value );
	}

	public void SetInvertCamera( bool value )
	{
		GuiGameplayOptionsTab.invertCamera = value;
		PlayerPrefs.SetInt( "InvertCamera", (value)?1:0 );
	}

	/// <summary>
	/// Only the saved preference is written here. The tab's slider sets AudioListener.volume
	/// itself.
	/// </summary>
	public void SetSoundEffectVolume( float value )
	{
		PlayerPrefs.SetFloat( "AudioVolume", value );
	}
	
	public void SetShowFramerate( bool value )
	{
		GuiGameplayOptionsTab.showFramerate = value;
		PlayerPrefs.SetInt( "ShowFramerate", (value)?1:0 );
		new EventGameplayOption("ShowFramerate", value.ToString());
	}
	
	public void SetShowPing( bool value )
	{
		GuiGameplayOptionsTab.showPing = value;
		PlayerPrefs.SetInt( "ShowPing", (value)?1:0 );
		new EventGameplayOption("ShowPing", value.ToString());
	}
	
	public void SetShowHud( bool value )
	{
		GuiGameplayOptionsTab.showHud = value;
		PlayerPrefs.SetInt( "ShowHud", (value)?1:0 );
		new EventGameplayOption("ShowHud", value.ToString());
	}

	public void SetCrosshairStyle(int value)
	{
		// A stored 0 becomes 1, the Small style. Other values are kept as they are.
		if(value == 0)
			value = 1;
		
		GuiGameplayOptionsTab.crosshairStyle = value;
		PlayerPrefs.SetInt( "CrosshairStyle", value );
		
		new EventGameplayOption("CrosshairStyle", value.ToString());
	}

	public void SetCrouchToggle(bool value)
	{
		GuiGameplayOptionsTab.crouchToggle = value;
		PlayerPrefs.SetInt( "CrouchToggle", (value)?1:0 );
	}

	public void SetAccuracyToggle(bool value)
	{
		GuiGameplayOptionsTab.accuracyToggle = value;
		PlayerPrefs.SetInt( "AccuracyToggle", (value)?1:0 );
	}
}
