// Stand-in for Unity's automatic-layout IMGUI (GUILayout, GUILayoutOption, GUILayoutUtility): a plain stacking layout.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly bool height;
		internal readonly float value;
		internal GUILayoutOption(bool height, float value) { this.height = height; this.value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(false, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(true, height); }

		static Rect Place(GUIContent c, GUIStyle style, GUILayoutOption[] options)
		{
			style = style ?? GUI.skin.label;
			return GuiFrame.LayoutRect(style.CalcSize(c), options, style.fixedWidth > 0);
		}

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Place(content, style, options), content, style); }

		public static void Box(string text, params GUILayoutOption[] options) { Box(new GUIContent(text), GUI.skin.box, options); }
		static void Box(GUIContent content, GUIStyle style, GUILayoutOption[] options) { GUI.Box(Place(content, style, options), content, style); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Place(content, style, options), content, style); }

		// Clicked, a toggle flips.
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUIContent c = new GUIContent(text);
			return GUI.Draw(Place(c, GUI.skin.toggle, options), c, true) ? !value : value;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.TextField(Place(new GUIContent(string.IsNullOrEmpty(text) ? " " : text), GUI.skin.textField, options), text);
		}

		/// <summary>
		/// The value always comes back unchanged, since no host input moves it, whereas Unity's
		/// slider follows the mouse. Here the control only takes a 100 by 12 slot in the layout.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			GuiFrame.LayoutRect(new Vector2(100, 12), options, false);
			return value;
		}

		public static void Space(float pixels) { GuiFrame.Space(pixels); }
		/// <summary>
		/// Empty here, so nothing is pushed aside; Unity's flexible space takes up whatever room
		/// the group has left.
		/// </summary>
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GuiFrame.BeginLayout(true, options); }
		/// <summary>
		/// The style is ignored here, whereas Unity draws its background and applies its padding
		/// around the group.
		/// </summary>
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GuiFrame.BeginLayout(true, options); }
		public static void EndHorizontal() { GuiFrame.EndLayout(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GuiFrame.BeginLayout(false, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GuiFrame.BeginLayout(false, options); }
		public static void EndVertical() { GuiFrame.EndLayout(); }

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, string.Empty, null); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style)
		{
			GUI.Draw(screenRect, new GUIContent(text), false);
			GuiFrame.PushGroup(screenRect, true);
		}
		public static void EndArea() { GuiFrame.PopGroup(); }

		/// <summary>
		/// The scroll bar flags are ignored and the position comes back unchanged, whereas Unity
		/// returns the position as moved by its scroll bars or dragging.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			GuiFrame.BeginScroll(scrollPosition, options);
			return scrollPosition;
		}
		public static void EndScrollView() { GuiFrame.EndScroll(); }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GuiFrame.lastRect; }
		public static Rect GetRect(float width, float height) { return GuiFrame.LayoutRect(new Vector2(width, height), null, false); }
	}
}
