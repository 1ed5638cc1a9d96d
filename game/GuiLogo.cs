/*
 * Draws logoTexture at its native size in the bottom-left corner of the screen, shifted by
 * PanelRect so it slides with the chosen panel; logoTexture must be assigned.
 */
using UnityEngine;

public class GuiLogo : MonoBehaviour
{
    public Texture2D logoTexture = null;
    public GuiPanels.Panel panel;

    void OnGUI()
    {
        if (GuiPanels.isPanelVisible(panel) == false)
        {
            return;
        }

        Rect panelRect = new Rect(0, Screen.height - logoTexture.height, logoTexture.width, logoTexture.height);

        GUI.DrawTexture(GuiPanels.PanelRect(panel, panelRect), logoTexture);
    }
}
