/*
 * Hides and shows the pause screen with Tab and opens it with Escape. While it is open, it draws
 * the team column and a tabbed window on the right. Visibility and kick mode are static, so other
 * classes read them without a reference.
 */
using UnityEngine;

public class GuiPauseWindow : MonoBehaviour
{
    public GUISkin guiSkin = null;
    public GuiTabWindow guiTabWindow = null;
    public GuiGameLogicTeam guiGameLogicTeam  = null;

    bool showHelp = true;

    void OnGUI()
    {
        if (Event.current.type == EventType.KeyDown)
        {
            // Tab hides the startup hint for good; Escape only opens the screen, never closes it.
            if (Event.current.character == '\t')
            {
                showHelp = false;
                ToggleVisible();
            }
            if (Event.current.keyCode == KeyCode.Escape)
            {
                if (!(isVisible))
                {
                    ToggleVisible();
                }
            }
        }
        GUI.skin = guiSkin;

        if (!isVisible)
        {
            if (showHelp)
            {
                Rect newRect = new Rect(Screen.width - 275, 35, 275, 30);
                UnityGUIHelper.ShadowLabel(newRect, "Press TAB for Scoreboard & Options" );
            }
            return;
        }
        
        guiGameLogicTeam.ChooseTeamWindow();

        // The window sits 40 pixels from the right edge, 580 wide, at most 700 tall and 150
        // shorter than the screen; the hide hint is laid over its bottom.
        float windowHeight = Mathf.Min(700, Screen.height - 150);

        Rect windowRect = new Rect((Screen.width - 580) - 40, 90, 580, windowHeight);
        GUI.Window(1, windowRect, guiTabWindow.TabWindow, string.Empty );

        GUILayout.BeginArea(windowRect);
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();


        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        UnityGUIHelper.ShadowLabel("Press TAB to Hide");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Shared by every instance; true at first, so the screen opens with the first scene.
    /// </summary>
    static bool isVisible = true;

    static bool isKicking = false;

    /// <summary>
    /// Hiding locks the cursor; showing enables the tab window, and the FreezeMouse option is built
    /// as "true". Every toggle ends kick mode.
    /// </summary>
    public void ToggleVisible()
    {
        isVisible = !isVisible;
        Screen.lockCursor = !(isVisible);
        guiTabWindow.enabled = (isVisible);

        new EventGameplayOption("FreezeMouse", (isVisible ? "true" : "false"));
        isKicking = false;
    }

    public void ToggleKickMode()
    {
        isKicking = !(isKicking );
    }

    public static bool IsVisible()
    {
        return isVisible;
    }

    public static bool IsKicking()
    {
        return isKicking;
    }

    public static void StopKicking()
    {
        isKicking = false;
    }

}
