/*
 * Draws the key-binding tab, where each bindable action appears as a label and a button showing
 * its current key. Clicking a button stores that action and its description in shared fields and
 * sets isRemapping. While isRemapping is set, OnGUITabWindow draws only a prompt, and
 * DrawRemappingInfo writes the next GUI key-down or mouse-down to CustomInput. Update separately
 * captures left or right shift in that mode. Both paths clear isRemapping, which returns the tab
 * to the normal list.
 */
using UnityEngine;

public class GuiControlsTab : BaseTabWindow
{
	/// <summary>
	/// Built lazily on the first KeyInfo call because it copies GUI.skin.button, which is only
	/// available during an OnGUI pass.
	/// </summary>
	GUIStyle keyBindingButtonStyle;
	/// <summary>
	/// Set by a binding button in KeyInfo and cleared by whichever of DrawRemappingInfo or Update
	/// captures the new key first.
	/// </summary>
	bool isRemapping;
	
	CustomInput.Action remappingAction;
	string remappingDescription;

	/// <summary>
	/// Tint for the "hilight" boxes of keyboard rows; it is also reused for the prompt box in
	/// remapping mode.
	/// </summary>
	Color keyboardColor = new Color( 0.42745098f, 0.654902f, 0.79607844f, 1 );
	/// <summary>
	/// Tint for the mouse rows, also used for the warning box in remapping mode.
	/// </summary>
	Color mouseColor    = new Color( 0.57254905f, 0.7411765f, 0.5372549f, 1 );

	Vector2 scrollPosition = Vector2.zero;

	public override void OnGUITabWindow() 
	{
		// Returning early hides the scroll view and every binding button, so no other row can be
		// clicked until a key is captured.
		if( isRemapping )
		{
			DrawRemappingInfo();
			return;
		}

		scrollPosition = GUILayout.BeginScrollView( scrollPosition, false, true );

		UnityGUIHelper.ShadowLabel( "Keyboard - Click to Customize" );
		GUILayout.Space( 5 );

		GUILayout.BeginHorizontal();
		{
			GUILayout.BeginVertical();
			{
				KeyInfo( "Forward"         , CustomInput.Action.MoveForward, keyboardColor );
				KeyInfo( "Backward"        , CustomInput.Action.MoveBackward, keyboardColor );
				KeyInfo( "Left"            , CustomInput.Action.MoveLeft, keyboardColor );
				KeyInfo( "Right"           , CustomInput.Action.MoveRight, keyboardColor );
				KeyInfo( "Jump"            , CustomInput.Action.Jump, keyboardColor );
				GUILayout.Space( 5 );
				
				KeyInfo( "Melee"           , CustomInput.Action.Slot_1, keyboardColor );
				KeyInfo( "Secondary"       , CustomInput.Action.Slot_2, keyboardColor );
				KeyInfo( "Primary"         , CustomInput.Action.Slot_3, keyboardColor );
				KeyInfo( "Tactical"        , CustomInput.Action.Slot_4, keyboardColor );
			}
			GUILayout.EndVertical();

			GUILayout.FlexibleSpace();

			GUILayout.BeginVertical();
			{
				KeyInfo( "Buy Weapons"     , CustomInput.Action.Buy, keyboardColor );
				KeyInfo( "Sprint"          , CustomInput.Action.Sprint, keyboardColor );
				KeyInfo( "Reload"          , CustomInput.Action.Reload, keyboardColor );
				KeyInfo( "Use"             , CustomInput.Action.Use, keyboardColor );
				KeyInfo( "Crouch"          , CustomInput.Action.Crouch, keyboardColor );
				KeyInfo( "Binoculars"      , CustomInput.Action.Binoculars, keyboardColor );
				GUILayout.Space( 5 );

				KeyInfo( "Chat"            , CustomInput.Action.Chat, keyboardColor );
				KeyInfo( "Team Chat"       , CustomInput.Action.TeamChat, keyboardColor );
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();

		GUILayout.Space( 5 );
		
		GUILayout.BeginHorizontal();
		{
			GUILayout.BeginVertical();
			{
				UnityGUIHelper.ShadowLabel( "Mouse - Click to Customize" );
				GUILayout.Space( 5 );
				
				KeyInfo( "Fire"            , CustomInput.Action.Fire1, mouseColor );
				KeyInfo( "Accuracy"        , CustomInput.Action.Fire2, mouseColor );
				GUILayout.Space( 5 );
				
				UnityGUIHelper.ShadowLabel( "Other" );
				GUILayout.Space( 5 );
				
				KeyInfo( "Fullscreen"      , CustomInput.Action.Fullscreen, keyboardColor );
				GUILayout.Space( 5 );
				
				// The scoreboard key is shown as fixed text, not as a button, so it cannot be
				// remapped from this tab.
				ReadOnlyKeyInfo( "Scoreboard"     , "TAB", keyboardColor );
			}
			GUILayout.EndVertical();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginVertical();
			{
				GUILayout.Space(25);
				GUILayout.Space(40);
				
				if( UnityGUIHelper.ShadowButton( "Reset to Defaults", "button", GUILayout.Width(150) ) )
				{
					// Button labels come from CustomInput.GetKeyForAction on every pass, so the
					// rows show the defaults on the next repaint without further work.
					CustomInput.ResetToDefaults();
				}
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();

		GUILayout.Space( 10 );
		GUILayout.EndScrollView();

		GUILayout.Space(40);
	}

	void DrawRemappingInfo()
	{
		GUILayout.Space( 50 );
		// The colour set before BeginHorizontal tints the box background. Resetting it to white
		// afterwards keeps the label text untinted.
		GUI.color = keyboardColor;
		GUILayout.BeginHorizontal( "hilight" );
		GUI.color = Color.white;

		GUILayout.Space( 10 );
		UnityGUIHelper.ShadowLabel( "\nPress the key you want to use for '" + remappingDescription + "':\n" );
		GUILayout.EndHorizontal();

		GUILayout.Space( 100 );

		GUI.color = mouseColor;
		GUILayout.BeginHorizontal( "hilight" );
		GUI.color = Color.white;
		
		GUILayout.Space( 10 );
		UnityGUIHelper.ShadowLabel( "\nWARNING: Some key combinations are reserved for your web browser.\n\nFor example pressing CTRL+W will close your browser!\n" );
		GUILayout.Space( 10 );

		GUILayout.EndHorizontal();

		
		// OnGUI runs several times per frame with different event types. Only a key-down or
		// mouse-down ends remapping, and layout and repaint passes leave the state unchanged.
		if( Event.current.type == EventType.KeyDown )
		{
			CustomInput.SetKeyForAction( remappingAction, Event.current.keyCode );
			isRemapping = false;
		}
		else if( Event.current.type == EventType.MouseDown )
		{
			// Event.button is 0 for left, 1 for right and 2 for middle. Because the KeyCode mouse
			// values are consecutive, button 1 maps to KeyCode.Mouse1.
			KeyCode mouseButton = KeyCode.Mouse0 + Event.current.button;
			CustomInput.SetKeyForAction( remappingAction, mouseButton );
			isRemapping = false;
		}
	}

	/// <summary>
	/// Update runs each frame on its own schedule. Once it clears isRemapping, later GUI passes
	/// skip DrawRemappingInfo, so the same shift press is not bound a second time.
	/// </summary>
	void Update()
	{
		// shift needs to be dealt with straight away otherwise we can't know if it's the left
		// or right key pressed
		if( isRemapping )
		{
			if( Input.GetKeyDown( KeyCode.LeftShift ) )
			{
				CustomInput.SetKeyForAction( remappingAction, KeyCode.LeftShift );
				isRemapping = false;
			}
			else if( Input.GetKeyDown( KeyCode.RightShift ) )
			{
				CustomInput.SetKeyForAction( remappingAction, KeyCode.RightShift );
				isRemapping = false;
			}
		}
	}

	public override string GetTabName()
	{
		return "Controls";
	}

	/// <summary>
	/// Draws one row, with a tinted 110-wide label box and a button labelled with the bound KeyCode
	/// name, such as "Space". A click only records the action and its description for the prompt.
	/// The binding itself changes later, when a key is captured.
	/// </summary>
	void KeyInfo( string description, CustomInput.Action action, Color hilightColor )
	{
		if( keyBindingButtonStyle == null )
		{
			keyBindingButtonStyle = new GUIStyle( GUI.skin.button );
			// The fixed 100x20 size keeps every binding button the same size whatever the key
			// name's length, and the trimmed padding and margins keep the rows tight.
			keyBindingButtonStyle.padding.top = -1;
			keyBindingButtonStyle.padding.bottom = 0;
			keyBindingButtonStyle.margin.top = 0;
			keyBindingButtonStyle.margin.bottom = 0;
			keyBindingButtonStyle.fixedWidth = 100;
			keyBindingButtonStyle.fixedHeight = 20;
		}
		
		GUILayout.BeginHorizontal();
		{
			GUI.color = hilightColor;
			GUILayout.BeginHorizontal( "hilight", GUILayout.Width( 110 ) );
			GUI.color = Color.white;

			GUILayout.Space( 10 );
			UnityGUIHelper.ShadowLabel( description );
			
			GUILayout.EndHorizontal();
			
			if( UnityGUIHelper.ShadowButton( CustomInput.GetKeyForAction(action).ToString(), keyBindingButtonStyle ) )
			{
				isRemapping = true;
				remappingAction = action;
				remappingDescription = description;
			}

			// Pushes the label and button to the left of the column.
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
		
		// Adds a 1-pixel gap between consecutive rows.
		GUILayout.Space(1);
	}

	/// <summary>
	/// Lays out the same row as KeyInfo, but shows the key in a 100-wide tinted box that matches
	/// the button width, so that it lines up with the editable rows.
	/// </summary>
	void ReadOnlyKeyInfo( string description, string key, Color hilightColor )
	{
		GUILayout.BeginHorizontal();
		{
			GUI.color = hilightColor;
			GUILayout.BeginHorizontal( "hilight", GUILayout.Width( 110 ) );
			GUI.color = Color.white;
			
			GUILayout.Space( 10 );
			UnityGUIHelper.ShadowLabel( description );
			
			GUILayout.EndHorizontal();

			GUILayout.Space( 2 );

			GUI.color = hilightColor;
			GUILayout.BeginHorizontal( "hilight", GUILayout.Width( 100 ) );
			GUI.color = Color.white;
			
			GUILayout.Space( 10 );
			UnityGUIHelper.ShadowLabel( key );
			
			GUILayout.EndHorizontal();

			GUI.color = Color.white;
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(1);
	}
}
