/*
 * On press down, not on release, switches GuiPanels to activatePanel and plays the click sound at
 * the main camera.
 */
using UnityEngine;

public class UISetActivePanel : MonoBehaviour
{		
	public GuiPanels.Panel activatePanel;
	public AudioClip buttonClickAudio;
		
	private void OnPress (bool isPressed)
	{
		if (isPressed == true)
		{
			GuiPanels.SetActivePanel(this.activatePanel);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
		}
	}
}
