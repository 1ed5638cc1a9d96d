/*
 * Static immediate-mode GUI helpers that fake drop shadows by drawing the same label, button text
 * or texture twice: first a dark copy offset by one pixel, then the caller's colour. Layout
 * variants let GUILayout reserve space while drawing the shadow copy, then read that rect back
 * with GetLastRect to overdraw the foreground. Most helpers save and restore GUI.color or
 * GUI.matrix; the bars leave GUI.color white.
 */
using UnityEngine;

public class UnityGUIHelper
{
	public static void ShadowLabel( Rect rect, string text )
	{
		ShadowLabel( rect, text, null );
	}

	public static void ShadowLabel( Rect rect, string text, GUIStyle style )
	{
		// The shadow sits one pixel right and down and is drawn first so the real label covers it;
		// it is black, or white when GUI.color is black, and keeps the caller's alpha.
		Rect shadow = new Rect( rect.x + 1, rect.y + 1, rect.width, rect.height );
		Color guiColor = GUI.color;
		Color c = ( guiColor == Color.black ) ? Color.white : Color.black; // Stops black labels from being transparent!
		c.a = guiColor.a;
		GUI.color = c;

		if ( style != null )
			GUI.Label( shadow, text, style );
		else
			GUI.Label( shadow, text );

		// GUI.color is restored before the foreground pass, so the caller's colour is unchanged on
		// return.
		GUI.color = guiColor;
		if ( style != null )
			GUI.Label( rect, text, style );
		else
			GUI.Label( rect, text );
	}

	public static void ShadowLabel( string text, params GUILayoutOption[] options )
	{
		Color guiColor = GUI.color;
		Color c = Color.black;
		c.a = guiColor.a;
		GUI.color = c;
		// Here the black layout label is the shadow; the foreground is drawn one pixel up and left
		// of it in the default label style.
		GUILayout.Label( text, options );
		Rect rect = GUILayoutUtility.GetLastRect();
		rect.x--;
		rect.y--;
		GUI.color = guiColor;
		GUI.Label( rect, text );
	}

	public static void ShadowLabel( string text, GUIStyle style, params GUILayoutOption[] options )
	{
		Color guiColor = GUI.color;
		Color c = Color.black;
		c.a = guiColor.a;
		GUI.color = c;
		GUILayout.Label( text, style, options );
		Rect rect = GUILayoutUtility.GetLastRect();
		rect.x--;
		rect.y--;
		GUI.color = guiColor;
		GUI.Label( rect, text, style );
	}

	public static bool ShadowButton( Rect rect, string text )
	{
		// The button gets a blank caption, and its text is overlaid as a shadow label inset by the
		// skin's left and top button padding.
		bool pressed = GUI.Button( rect, " " );
		rect.x += GUI.skin.button.padding.left;
		rect.y += GUI.skin.button.padding.top;
		rect.width -= GUI.skin.button.padding.left;
		rect.height -= GUI.skin.button.padding.top;

		ShadowLabel( rect, text );

		return pressed;
	}

	public static bool ShadowButton( string text, GUIStyle style )
	{
		return ShadowButton( text, style, null );
	}

	public static bool ShadowButton( string text, GUIStyle style, params GUILayoutOption[] options )
	{
		// The text takes the style's normal text colour but is drawn by ShadowLabel in the default
		// label style, not in this style.
		bool pressed = GUILayout.Button( string.Empty, style, options );
		Rect rect = GUILayoutUtility.GetLastRect();
		rect.x += style.padding.left;
		rect.y += style.padding.top;

		Color oldColor = GUI.color;
		GUI.color = style.normal.textColor;
		ShadowLabel( rect, text );
		GUI.color = oldColor;

		return pressed;
	}

	public static bool ShadowToggle( bool value, string text )
	{
		// Returns the toggle's new state, not whether it was clicked; the text starts after the
		// toggle style's left padding.
		bool clicked = GUILayout.Toggle( value, string.Empty, new GUILayoutOption[0] );
		Rect rect = GUILayoutUtility.GetLastRect();
		rect.x += GUI.skin.toggle.padding.left;

		ShadowLabel( rect, text );

		return clicked;
	}

	public static void ShadowSpinner( Texture2D spinner )
	{
		// Now do the spinner itself
		Rect spinnerRect = GUILayoutUtility.GetRect( spinner.width, spinner.height );
		// The size is pinned to the texture so the rotation pivots below fall on the texture's
		// centre.
		spinnerRect.width = spinner.width;
		spinnerRect.height = spinner.height;

		// Both passes rotate by Time.time * 180 degrees, one turn every two seconds, around their
		// own centres, the shadow's offset one pixel. GUI.matrix is restored after each pass so
		// the rotations do not stack.
		Matrix4x4 oldMatrix = GUI.matrix;

		// Shadow
		GUIUtility.RotateAroundPivot( Time.time * 180, new Vector2( spinnerRect.x + ( spinnerRect.width / 2 ) + 1, spinnerRect.y + ( spinnerRect.height / 2 ) + 1 ) );
		Color oldColor = GUI.color;
		GUI.color = Color.black;
		Rect shadow = new Rect( spinnerRect.x + 1, spinnerRect.y + 1, spinnerRect.width, spinnerRect.height );
		GUI.DrawTexture( shadow, spinner );
		GUI.color = oldColor;

		GUI.matrix = oldMatrix;

		// Now the real one
		GUIUtility.RotateAroundPivot( Time.time * 180, new Vector2( spinnerRect.x + ( spinnerRect.width / 2 ), spinnerRect.y + ( spinnerRect.height / 2 ) ) );
		GUI.DrawTexture( spinnerRect, spinner );

		GUI.matrix = oldMatrix;
	}

	public static void ProgressBar( float progress, Color bar, Texture2D texture )
	{
		GUILayout.Label( string.Empty, (GUIStyle)"progressbaroutline" );
		Rect outline = GUILayoutUtility.GetLastRect();

		// Blackish area
		int winWidth = GUI.skin.GetStyle( "progressbarinner" ).normal.background.width;

		// Real thing
		Rect barRect = new Rect( outline.x + 1, outline.y + 1, outline.width - 2, outline.height - 2 );
		// The group clips to the outline inset by one pixel on each side, and coordinates inside
		// it start at 0,0. winWidth, the width of the progressbarinner background texture, is the
		// stripe tile width.
		GUI.BeginGroup( barRect );

		if ( progress < 1f ) // Animate this bar if it's not completed
		{
			// offset lies in [-winWidth, 0) and moves 20 pixels per second, and tiles are laid
			// from there to the right edge; e.g. winWidth 32 at Time.time 1 gives -32 + 20 = -12.
			float offset = -winWidth + Mathf.Repeat( Time.time * 20f, winWidth );
			Rect animRect = new Rect( offset, 0f, winWidth, barRect.height );
			while ( animRect.x < barRect.width )
			{
				GUI.Label( animRect, string.Empty, (GUIStyle)"progressbarinner" );
				animRect.x += winWidth;
			}
		}

		// Fill width is proportional: a 200-pixel bar at progress 0.25 fills 50 pixels.
		Rect r = new Rect( 0f, 0f, barRect.width * progress, barRect.height );
		GUI.color = bar;
		GUI.DrawTexture( r, texture );
		GUI.color = Color.white;

		GUI.EndGroup();
		// Any progress of 1 or more counts as finished.
		string s = ( progress < 1 ) ? "Loading..." : "Ready";
		GUI.Label( outline, s, (GUIStyle)"progressbaroutline" );
	}

	public static void StatBar( string text, float progress, Color barColor, Texture2D texture )
	{
		GUILayout.Label( string.Empty, (GUIStyle)"progressbaroutline" );
		Rect outline = GUILayoutUtility.GetLastRect();

		// Real thing
		Rect barRect = new Rect( outline.x + 1, outline.y + 1, outline.width - 2, outline.height - 2 );
		// Unlike ProgressBar, the inner area uses the statbarinner background and has no
		// animation.
		GUI.BeginGroup( barRect, string.Empty, (GUIStyle)"statbarinner" );

		Rect r = new Rect( 0f, 0f, barRect.width * progress, barRect.height );
		GUI.color = barColor;
		GUI.DrawTexture( r, texture );
		GUI.color = Color.white;

		GUI.EndGroup();

		Rect textRect = new Rect( outline );
		// The black copy is drawn 5 right and 4 down in tinylabel style, then white text is drawn
		// over the whole outline in the outline style.
		textRect.x += 5;
		textRect.y += 4;

		GUI.color = Color.black;
		GUI.Label( textRect, text, (GUIStyle)"tinylabel" );

		GUI.color = Color.white;
		GUI.Label( outline, text, (GUIStyle)"progressbaroutline" );
	}

	public static void ShadowTexture( Texture2D tex )
	{
		Color currColor = GUI.color;

		Color shadow = Color.black;
		shadow.a = currColor.a;
		GUI.color = shadow;

		// The shadow copy reserves the layout space; the real texture goes one pixel up and left
		// of it.
		GUILayout.Label( tex );
		Rect rect = GUILayoutUtility.GetLastRect();
		rect.x -= 1;
		rect.y -= 1;
		GUI.color = currColor;
		GUI.Label( rect, tex );
	}

	public static bool MultiToggle( ref System.IComparable obj, System.Collections.Generic.List<System.IComparable> list )
	{
		bool ret = false;

		// If obj is not in the list, index is -1: "<" stays disabled and ">" jumps to the first
		// entry.
		int index = list.IndexOf( obj );

		// Disabling each arrow at its end of the list keeps index in range before list[index] is
		// read.
		GUI.enabled = index > 0;

		if ( GUILayout.Button( "<", GUILayout.Width( 30 ) ) )
		{
			index--;
			obj = list[index];
			ret = true;
		}

		GUI.enabled = true;

		GUILayout.BeginHorizontal( GUILayout.Width( 200 ) );
		GUILayout.FlexibleSpace();
		ShadowLabel( obj.ToString() );
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUI.enabled = index < list.Count - 1;

		if ( GUILayout.Button( ">", GUILayout.Width( 30 ) ) )
		{
			index++;
			obj = list[index];
			ret = true;
		}

		GUI.enabled = true;

		// True only when an arrow was pressed this call, with obj already replaced by the new
		// entry.
		return ret;
	}

}
