/*
 * A taskbar that persists across scene loads and is drawn only while the pause window is visible.
 * It offers a sound toggle and a fullscreen toggle, plus a tooltip box that slides in from the
 * right edge. Volume is saved under "AudioVolume" in PlayerPrefs and restored in Awake. The
 * fullscreen key also works in Update while the static canEnterFullscreen flag allows it.
 */
using UnityEngine;
using System.Collections;

public class GuiTaskbar : MonoBehaviour {
	public GUISkin guiSkin;
	public Texture2D iconEnterFullscreen;
	public Texture2D iconExitFullscreen;
	public Texture2D iconSfxOn;
	public Texture2D iconSfxOff;
	public Texture2D tooltipIcon;
	public GameObject fullscreenLiteGO;
	public static bool canEnterFullscreen = true;

	private bool fadingIn;
	/// <summary>
	/// Distance of the tooltip box's left edge from the right screen edge. At -10 the box is
	/// off-screen; at 150 it is fully shown.
	/// </summary>
	private float xOffset = -10;
	private string tooltipText = string.Empty;
	
	void Awake() {
		AudioListener.volume = PlayerPrefs.GetFloat("AudioVolume", 1);
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		// The press check is skipped when fullscreen is bound to the left mouse button, so clicks
		// do not toggle it.
		if (CustomInput.GetKeyDown(CustomInput.Action.Fullscreen) && CustomInput.GetKeyForAction(CustomInput.Action.Fullscreen) != KeyCode.Mouse0 && canEnterFullscreen) {
			ToggleFullscreen();
		}
	}
	
	void OnGUI() {
		if (!GuiPauseWindow.IsVisible()) {
			return;
		}
		
		GUI.skin = guiSkin;
		GUI.depth = -10;
		
		// The buttons stay half transparent while no tooltip is showing.
		float alpha = fadingIn ? 1 : 0.5f;
		GUI.color = new Color(1, 1, 1, alpha);
		
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		
		GUILayout.FlexibleSpace();
		
		var content = new GUIContent();
		content.image = AudioListener.volume == 0 ? iconSfxOff : iconSfxOn;
		content.tooltip = AudioListener.volume == 0 ? "Sound Is Off" : "Sound Is On";
		if (GUILayout.Button(content, "buttonsmall")) {
			// Switches only between mute and full volume, so a stored volume such as 0.4 becomes 0
			// on the first click.
			AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
			PlayerPrefs.SetFloat("AudioVolume", AudioListener.volume);
		}

		content.image = Screen.fullScreen ? iconExitFullscreen : iconEnterFullscreen;
		content.tooltip = Screen.fullScreen ? "Exit Fullscreen" : "Enter Fullscreen";
		if (GUILayout.Button(content, "buttonsmall")) {
			ToggleFullscreen();
		}

		
		GUILayout.EndHorizontal();
		
		GUI.color = Color.white;

		// The tooltip is handled only on repaint, after the buttons are drawn, because GUI.tooltip
		// holds the hovered tooltip of the controls drawn so far.
		if (Event.current.type == EventType.repaint) {
			// With xOffset 150 on a 1000-pixel screen, the box starts at 850 and ends at the right
			// edge. With -10 it starts at 1010.
			var tooltipWindow = new Rect(Screen.width - xOffset, 25, 150, 25);
			var tooltipIconRect = new Rect(tooltipWindow.x - tooltipIcon.width/2, tooltipWindow.y - tooltipIcon.height/2, tooltipIcon.width, tooltipIcon.height);

			GUI.Box(tooltipWindow, string.Empty);
			
			GUI.DrawTexture(tooltipIconRect, tooltipIcon);
			tooltipWindow.x += 10;
			tooltipWindow.y += 5;
			GUI.Label(tooltipWindow, tooltipText);
			// tooltipText keeps the last text, so the label stays readable while the box slides
			// out.
			if (GUI.tooltip != string.Empty) {
				tooltipText = GUI.tooltip;
				if (!fadingIn) {
					FadeIn();
				}
			} else if (fadingIn) {
				FadeOut();
			}
		}
	}

	private void ToggleFullscreen() {
		if (!Screen.fullScreen) {
			// Entering fullscreen uses the resolution from GuiGraphicsTab; leaving it uses a fixed
			// 1000x600 window.
			Screen.SetResolution(GuiGraphicsTab.GetResolution().width, GuiGraphicsTab.GetResolution().height, true);
		} else {
			Screen.SetResolution(1000, 600, false);
		}
	}
	
	private void ShowFullscreenLite() {
		fullscreenLiteGO.SetActiveRecursively(true);
	}
	
	private void FadeIn() {
		Ani.Mate.StopAll(this);
		// fadingIn is set before the tween starts, so OnGUI does not restart the slide on every
		// repaint.
		fadingIn = true;
		var aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("xOffset", 150);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
	}
	
	private void FadeOut() {
		Ani.Mate.StopAll(this);
		fadingIn = false;
		var aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("xOffset", -10);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.In);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
	}
} 
