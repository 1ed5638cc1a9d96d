/*
 * Draws one immediate-mode HUD status box: an optional red warning backing, a styled frame, an
 * icon, a shadowed centred label and a progress bar. It must be called from OnGUI. The text style
 * is built on the first call from GUI.skin, which is only usable there.
 */
using UnityEngine;


public class GuiStatusBox
{
	private static GUIStyle textStyle = null;

	/// <summary>
	/// Same as the full overload, without the warning backing.
	/// </summary>
	public static void DrawStatusBox(int x, int y, Texture2D icon, string msg, float progress, Texture2D statusProgressBar)
	{
		DrawStatusBox(x, y, icon, msg, progress, statusProgressBar, false);
	}
	
	public static void DrawStatusBox(int x, int y, Texture2D icon, string msg, float progress, Texture2D statusProgressBar, bool showWarning)
	{
		Rect rect = new Rect(x, y, 140, 40);

		if (showWarning)
		{
			Rect warningRect = new Rect(x, y, 135, 40);
			
			GUI.color = new Color(1F, 0F, 0F, 0.5F);
			GUI.Box(warningRect, string.Empty, "white");
			GUI.color = Color.white;
		}
		
		GUI.Box(rect, string.Empty, "status");
		GUI.DrawTexture(new Rect(x, y, icon.width, icon.height), icon);
		
		if (textStyle == null)
		{
			textStyle = new GUIStyle(GUI.skin.label);
			textStyle.alignment = TextAnchor.UpperCenter;
		}
		
		Rect textRect = new Rect(rect.x + 45F, rect.y + 3F, 95F, 40F);
		UnityGUIHelper.ShadowLabel(textRect, msg, textStyle);
		
		// The bar texture drawn at 20% alpha is the empty track.
		GUI.color = new Color(1F, 1F, 1F, 0.2F);
		GUI.DrawTexture(new Rect(x + 41, y + 29, 95, 9), statusProgressBar);
		GUI.color = Color.white;
		
		// The group clips a full-width bar to 3 + 89 * progress pixels. For example, progress 0.5
		// shows 47.5 of 95 pixels. progress is not clamped.
		GUI.BeginGroup(new Rect(x + 41, y + 29, (89f * progress) + 3f, 9f));
		GUI.DrawTexture(new Rect(0f, 0f, 95, 9), statusProgressBar);
		GUI.EndGroup();
	}
}
