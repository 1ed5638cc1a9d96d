/*
 * Shows the scoreboard tab in a centered window from the end of a match until the next round
 * starts, by turning its own GameObject on and off; listeners are added before the first
 * deactivation so the match-over handler can turn it back on.
 */
using UnityEngine;

public class GuiEndOfRound : MonoBehaviour
{
    public GUISkin guiSkin = null;
    public BaseTabWindow scoreboardTab = null;

    void Start()
    {
        EventManager global = EventManagerFactory.GetEventManager();
        global.AddListener<EventMatchOver>(OnEventMatchOver);
        
        global.AddListener<EventRoundStart>(OnEventRoundStart );

        gameObject.active = false; 

    }
    
    void OnEventMatchOver(EventMatchOver e)
    {
        gameObject.active = true;
    }
    
    void OnEventRoundStart(EventRoundStart e)
    {
        gameObject.active = false;
    }

    void OnGUI()
    {
        if (GuiPauseWindow.IsVisible())
        {
            return;
        }
        GUI.skin = guiSkin;

        // The window is 580 pixels wide and 100 pixels shorter than the screen, centered both
        // ways; drawing is skipped while the pause window shows.
        float windowHeight = Screen.height - 100;
        
        Rect windowRect = new Rect(Screen.width / 2 - 290, Screen.height / 2 - (windowHeight / 2.0f), 580, windowHeight );
        GUI.Window(2, windowRect, ScoreboardWindow, string.Empty);
        
    }

    void ScoreboardWindow(int windowId)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty, "tabspacer" );
        GUILayout.EndHorizontal();

        GUILayout.Space(20);

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.BeginVertical();

        scoreboardTab.OnGUITabWindow();

        GUILayout.EndVertical();
        GUILayout.Space(10);
        GUILayout.EndHorizontal();
    }
}
