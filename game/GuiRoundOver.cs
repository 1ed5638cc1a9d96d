/*
 * Draws a centered toolbar strip across the top 25 pixels that names the round winner. Awake
 * disables the component, so nothing is drawn until something enables it.
 */
using UnityEngine;

public class GuiRoundOver : MonoBehaviour {
	public GUISkin guiSkin;
	
	private string winnerName = string.Empty;

	// Use this for initialization
	void Awake () {
		enabled = false;
	}
	
	void OnGUI() {
		GUI.skin = guiSkin;
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, 25), string.Empty, "toolbar");
		  GUILayout.BeginHorizontal();
		    GUILayout.FlexibleSpace();
	        GUILayout.Label(winnerName + " has won this round. Round restarting...");
		    GUILayout.FlexibleSpace();
		  GUILayout.EndHorizontal();
        GUILayout.EndArea();
	}
}
