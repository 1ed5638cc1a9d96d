/*
 * Builds a HUD bar from GUITexture and GUIText pieces: an icon, a message with a black shadow
 * copy, a background, and a cover that hides the unfilled part of the bar. The bar hides itself
 * while the ShowHud gameplay option is off. Each frame, Update turns the pixel offset from
 * SetOffset into the normalized screen position the GUI elements use.
 */
using UnityEngine;

public class GuiProgressBar : MonoBehaviour
{
	public GUITexture iconGuiTexture;
	public GUIText messageGuiText;
	public GUIText messageGuiTextShadow;
	public GUITexture progressCoverGuiTexture;
	public GUITexture backgroundGuiTexture;
	public TextAnchor anchor = TextAnchor.LowerLeft;

	private Vector2 offset = Vector2.zero;
	private bool showingWarning = false;

	void Start() {
		messageGuiTextShadow.material.color = Color.black;

		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);
		if (!GuiGameplayOptionsTab.showHud) {
			gameObject.SetActiveRecursively(false);
		}
	}

	private void OnEventGameplayOption(EventGameplayOption e) {
		if (e.key == "ShowHud") {
			// Option values arrive as strings, so the bar is visible only when the value equals
			// "True".
			gameObject.SetActiveRecursively(e.value == true.ToString());
			return;
		}
	}

	public void SetIcon(Texture2D newIcon) {
		iconGuiTexture.texture = newIcon;
		Rect newSize = iconGuiTexture.pixelInset;
		newSize.width = newIcon.width;
		newSize.height = newIcon.height;
		// pixelInset y is the bottom edge, so y = 40 - height keeps the icon's top edge at 40
		// pixels. For example, a 32-pixel icon gets y 8.
		newSize.y = 40 - newIcon.height;
		iconGuiTexture.pixelInset = newSize;
	}

	public void SetNormalizedProgress(float newProgress) {
		// The cover hides the remaining part of the bar. Progress 0.25 gives a width of 0.75*91 =
		// 68.25 and x = 135 - 68.25 = 66.75, so the right edge stays at 135 and the cover grows
		// leftward.
		newProgress = 1.0f - newProgress;
		Rect newSize = progressCoverGuiTexture.pixelInset;
		newSize.width = newProgress * 91;
		newSize.x = 135 - newSize.width;
		progressCoverGuiTexture.pixelInset = newSize;
	}

	public void SetMessage(string newMessage) {
		messageGuiText.text = newMessage;
		messageGuiTextShadow.text = newMessage;
	}

	public void SetShowWarning(bool showWarning) {
		// Returns early when nothing changes, so the colors are only reassigned on a switch.
		if (showingWarning == showWarning) {
			return;
		}

		if (showWarning) {
			backgroundGuiTexture.color = Color.red;
			messageGuiText.material.color = Color.red;
		} else {
			backgroundGuiTexture.color = Color.white;
			messageGuiText.material.color = Color.white;
		}

		showingWarning = showWarning;
	}

	public void SetOffset(float x, float y) {
		offset = new Vector2(x, y);
	}

	void Update() {
		Vector3 position = Vector3.zero;
		position.x = NormalizePixels((int)offset.x, Screen.width);
		position.y = NormalizePixels((int)offset.y, Screen.height);
		if (anchor == TextAnchor.UpperLeft) {
			// With the UpperLeft anchor, y is measured from the top. An offset of 30 on a
			// 600-pixel screen gives 0.05, which becomes 0.95.
			position.y = 1 - position.y;
		}

		transform.localPosition = position;
	}

	private float NormalizePixels(int pixels, int totalPixels) {
		// The float cast avoids integer division, which would give 0 for any offset smaller than
		// the screen.
		return pixels / (float)totalPixels;
	}
}
