/*
 * Main menu panel. Once guiVersion reports isUpToDate, it lays out a column of buttons that make
 * the server browser, profile or options the active panel, each with a click sound. Lite brands
 * get one more button, which sets the browser's top page location through
 * Application.ExternalEval.
 */
using UnityEngine;

public class GuiMainMenu : MonoBehaviour
{
	public GUISkin guiSkin;
	public readonly GuiPanels.Panel panel = GuiPanels.Panel.MainMenu;
	public AudioClip buttonClickAudio;
	public GuiVersion guiVersion;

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
		
		// Until the version is up to date, the whole menu stays hidden even when its panel is
		// visible.
		if (!guiVersion.isUpToDate)
		{
			return;
		}
		
		GUI.skin = guiSkin;
		
		GUILayout.BeginArea(GuiPanels.PanelRect(panel, windowRect));
		GUILayout.Space(70);
		
		// Each button acts only while MainMenu is the active panel, so clicks are ignored while
		// the menu slides away.
		if (UnityGUIHelper.ShadowButton("Find an Online Game", "button") && GuiPanels.isPanelActive(panel))
		{
			GuiPanels.SetActivePanel(GuiPanels.Panel.ServerBrowser);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
			
		}

		GUILayout.Space(20);
		
		if (UnityGUIHelper.ShadowButton("My Profile", "button") && GuiPanels.isPanelActive(panel))
		{
			GuiPanels.SetActivePanel(GuiPanels.Panel.Profile);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
		}

		GUILayout.Space(20);
		
		if (UnityGUIHelper.ShadowButton("Options", "button") && GuiPanels.isPanelActive(panel))
		{
			GuiPanels.SetActivePanel(GuiPanels.Panel.Options);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
		}
		
		if (BrandManager.IsLite())
		{
			GUILayout.Space(20);
			
			if (UnityGUIHelper.ShadowButton("More Maps", "button") && GuiPanels.isPanelActive(panel))
			{
				Application.ExternalEval("top.location.href = 'http://www.games.example/'");
			}
		}
		
		GUILayout.EndArea();

	}



}
