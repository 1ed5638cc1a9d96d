/*
 * Options panel: a Main Menu button in the left column, and a 500 by 380 tab window drawn by
 * guiTabWindow.TabWindow, both shifted by PanelRect so they slide with the Options panel.
 */
using UnityEngine;

public class GuiOptions : MonoBehaviour
{
	public GUISkin guiSkin;
	public readonly GuiPanels.Panel panel = GuiPanels.Panel.Options;

	public AudioClip buttonClickAudio;
	public GuiTabWindow guiTabWindow;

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

		if (UnityGUIHelper.ShadowButton("Main Menu", "button") && GuiPanels.isPanelActive(panel))
		{
			GuiPanels.SetActivePanel(GuiPanels.Panel.MainMenu);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
		}
		
		GUILayout.EndArea();

		// the 500 is the width of the window...
		int width = (300 + (Screen.width-520-300) / 2);
		// width is 300 plus half of whatever remains after 820 pixels, using integer division: a
		// 1280 wide screen gives 300 + 460 / 2 = 530, and a 1024 wide screen gives 402.
		Rect optionsWindow = GuiPanels.PanelRect(panel, new Rect(width, 90, 500, 380));
		// Window id 51.
		GUI.Window(51, optionsWindow, guiTabWindow.TabWindow, string.Empty);
	}
}
