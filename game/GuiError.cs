/*
 * Error panel. It shows the static errorMessage with an icon inside a window, beside a Continue
 * button that clears the message and returns to the main menu. Both the button column and the
 * window are shifted by PanelRect, so they slide with the Error panel.
 */
using UnityEngine;

public class GuiError : MonoBehaviour
{
	public GUISkin guiSkin;
	public AudioClip buttonClickAudio;
	public readonly GuiPanels.Panel panel = GuiPanels.Panel.Error;
	public Texture2D errorIcon;
	/// <summary>
	/// Static, so all instances share it; GuiPanels.Awake opens the Error panel at startup when
	/// this is non-empty.
	/// </summary>
	public static string errorMessage = string.Empty;
	
	Rect windowRect;

	void Start()
	{
		windowRect = new Rect(20, 20, 200, 260);	
	}

	void OnGUI()
	{
		if (!GuiPanels.isPanelVisible(panel))
		{
			return;
		}
		
		GUI.skin = guiSkin;

		GUILayout.BeginArea(GuiPanels.PanelRect(panel, windowRect));
		GUILayout.Space(70);
		
		// A click counts only while Error is the active panel, not while it slides out as the last
		// active one.
		if (UnityGUIHelper.ShadowButton("Continue", "button") && GuiPanels.isPanelActive(panel))
		{
			errorMessage = string.Empty;

			GuiPanels.SetActivePanel(GuiPanels.Panel.MainMenu);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
		}
		
		GUILayout.EndArea();
		
		Rect errorWindowRect = new Rect(400, 60, 400, 200);
		// Window id 30; ErrorWindow lays out the icon and the message inside it.
		GUI.Window(30, GuiPanels.PanelRect(panel, errorWindowRect), ErrorWindow, string.Empty);

	}
	
	void ErrorWindow(int windowId)
	{
		GUILayout.Label(string.Empty, "tabspacer");
		GUILayout.Space(15);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		UnityGUIHelper.ShadowTexture(errorIcon);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.Space(15);

		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		GUILayout.FlexibleSpace();
		UnityGUIHelper.ShadowLabel(errorMessage);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
