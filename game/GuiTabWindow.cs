/*
 * Lays out a tabbed window: a row of tab buttons built from tabWindows, then the selected tab's
 * own GUI inside margins. TabWindow takes a window id and must run during a GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiTabWindow : MonoBehaviour {
	private int mTabSelected = 0;

	public GUISkin guiSkin;
	
	public List<BaseTabWindow> tabWindows;

	public void TabWindow(int windowId) {
		WindowTabs();
		GUILayout.Space(20.0f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20.0f);
	    GUILayout.BeginVertical();
		// mTabSelected must be a valid index into tabWindows, because SetSelectedTab does no range
		// check.
		BaseTabWindow tabWindow = tabWindows[mTabSelected];
		tabWindow.OnGUITabWindow();
		GUILayout.EndVertical();
		GUILayout.Space(10.0f);
		GUILayout.EndHorizontal();
	}

	private void WindowTabs() {
		GUILayout.BeginHorizontal();
		for (int i=0; i<tabWindows.Count; i++) {
			BaseTabWindow tabWindow = tabWindows[i];
			string name = tabWindow.GetTabName();
			string style = mTabSelected == i ? "tabselected" : "tab";

			// WindowTabs runs before the content is drawn, so a click takes effect in the same GUI
			// pass.
			if (UnityGUIHelper.ShadowButton(name, style)) {
				mTabSelected = i;
			}	
			GUILayout.Label(string.Empty, "tabspacer", GUILayout.Width(5));
		}
		// A trailing spacer fills the rest of the tab row.
		GUILayout.Label(string.Empty, "tabspacer");
		GUILayout.EndHorizontal();
	}
	
	public void SetSelectedTab(int selectedTab) {
		mTabSelected = selectedTab;
	}
}
