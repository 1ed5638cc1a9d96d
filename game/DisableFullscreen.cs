using UnityEngine;

public class DisableFullscreen : MonoBehaviour {
	
	private UIInput input;
	// Use this for initialization
	void Start () {
		input = this.GetComponent<UIInput>();
	}
	
	// Update is called once per frame
	void Update () {
		// Stops the taskbar from entering fullscreen while this input field has focus.
		GuiTaskbar.canEnterFullscreen = !input.selected;
	}
}
