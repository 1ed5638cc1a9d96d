// Stand-in for Unity's automatic-layout IMGUI (GUILayout, GUILayoutOption, GUILayoutUtility): a plain stacking layout.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height, MinWidth, MinHeight, MaxWidth, MaxHeight, ExpandWidth, ExpandHeight }
		internal readonly Kind kind;
		internal readonly float value;
		internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, width); }
		public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, height); }
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, width); }
		public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(GUILayoutOption.Kind.MaxHeight, height); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1 : 0); }

		static Rect Place(GUIContent c, GUIStyle style, GUILayoutOption[] options)
		{
			return GuiFrame.LayoutRect((style ?? GUI.skin.label).CalcSize(c), style, options);
		}

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Place(content, style, options), content, style); }

		public static void Box(string text, params GUILayoutOption[] options) { Box(new GUIContent(text), GUI.skin.box, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(new GUIContent(image), GUI.skin.box, options); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(Place(content, style, options), content, style); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Place(content, style, options), content, style); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, text, GUI.skin.toggle, options); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Toggle(Place(new GUIContent(text), style, options), value, text, style);
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, GUI.skin.textField, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.TextField(Place(new GUIContent(string.IsNullOrEmpty(text) ? " " : text), style, options), text, style);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			GuiFrame.LayoutRect(new Vector2(100, 12), GUI.skin.horizontalSlider, options);
			return value;
		}

		public static void Space(float pixels) { GuiFrame.Space(pixels); }
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GuiFrame.BeginLayout(true, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GuiFrame.BeginLayout(true, options); }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { GuiFrame.BeginLayout(true, options); }
		public static void EndHorizontal() { GuiFrame.EndLayout(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GuiFrame.BeginLayout(false, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GuiFrame.BeginLayout(false, options); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { GuiFrame.BeginLayout(false, options); }
		public static void EndVertical() { GuiFrame.EndLayout(); }

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIContent.none); }
		public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect, new GUIContent(text)); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, new GUIContent(text)); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect, GUIContent.none); }
		public static void BeginArea(Rect screenRect, GUIContent content)
		{
			GUI.Draw(screenRect, content, false);
			GuiFrame.PushGroup(screenRect, true);
		}
		public static void EndArea() { GuiFrame.PopGroup(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, false, false, options); }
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
		public static Rect GetRect(float width, float height) { return GuiFrame.LayoutRect(new Vector2(width, height), null, null); }
		public static Rect GetRect(float width, float height, params GUILayoutOption[] options) { return GuiFrame.LayoutRect(new Vector2(width, height), null, options); }
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GuiFrame.LayoutRect(style.CalcSize(content), style, options); }
	}
}
