/*
 * Draws a "Connecting..." label in a fixed 100 by 30 box near the centre of the screen whenever
 * the JoiningGame panel is visible.
 */
using UnityEngine;

public class GuiConnecting : MonoBehaviour
{
    public GUISkin guiSkin;
    public readonly GuiPanels.Panel panel = GuiPanels.Panel.JoiningGame;

    Rect windowRect;

    void OnGUI()
    {
        if (!GuiPanels.isPanelVisible(panel))
        {
            return;
        }

        GUI.skin = guiSkin;
        GUI.depth = -10;

        // This rect does not go through PanelRect, so the label stays in place during panel
        // slides; on a 1024x768 screen the box sits at (462, 364).
        windowRect = new Rect(Screen.width / 2 - 50, Screen.height / 2 - 20, 100, 30);

        GUILayout.BeginArea(windowRect);
        UnityGUIHelper.ShadowLabel("Connecting... ");
        GUILayout.EndArea();
    }
}
