/*
 * Shows a "Press LMB to change view" hint to spectators until Fire1 or Fire2 is pressed. showHelp
 * is static, so once the hint is dismissed it stays off for later instances. A death event
 * re-enables the component only while showHelp is still true.
 */
using UnityEngine;

public class GuiSpectator : MonoBehaviour {
	public GUISkin guiSkin;

	private static bool showHelp = true;

	// Use this for initialization
	void Start () {
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<EventDeath>(OnEventDeath);
	}
	
	private void OnEventDeath(EventDeath e) {
		if (!showHelp) {
			return;
		}
		enabled = true;
	}
    
	private void OnGUI() {
		// The hint is drawn only for a local player whose teamId is -1.
		if (PhotonHelper.LocalPlayer == null || PhotonHelper.LocalPlayer.teamId != -1) {
			return;
		}

		if (PhotonHelper.LocalPlayer == null || (PhotonHelper.LocalPlayer.teamId != -1 && !PhotonHelper.LocalPlayer.IsAlive)) {
			return;
		}
		
        GUI.skin = guiSkin;
		UnityGUIHelper.ShadowLabel(new Rect(140, Screen.height - 30, 400, 30), "Press LMB to change view");
	}
	
	void Update() {
		if (PhotonHelper.LocalPlayer == null || (PhotonHelper.LocalPlayer.teamId != -1 && !PhotonHelper.LocalPlayer.IsAlive)) {
			return;
		}
		
		if (CustomInput.GetKeyDown(CustomInput.Action.Fire1) || CustomInput.GetKeyDown(CustomInput.Action.Fire2)) {
			// Disabling the component stops both OnGUI and Update.
			enabled = false;
			showHelp = false;
		}
	}
}
