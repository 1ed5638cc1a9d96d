// Stand-in for Unity's immediate-mode GUI (GUI): controls record their text; clicks and typing come from Engine.Click/Type.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		internal static string s_Tooltip = string.Empty;
		internal static string s_NextName;

		public static GUISkin skin
		{
			get { if (s_Skin == null) s_Skin = GUISkin.Default; return s_Skin; }
			set { s_Skin = value; }
		}

		public static string tooltip
		{
			get { return s_Tooltip; }
			set { s_Tooltip = value ?? string.Empty; }
		}

		// Unity starts every OnGUI with these settings.
		internal static void ResetState()
		{
			s_Skin = null;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			matrix = Matrix4x4.identity;
			s_Tooltip = string.Empty;
			s_NextName = null;
		}

		internal static string TakeName()
		{
			string n = s_NextName;
			s_NextName = null;
			return n;
		}

		static string Text(GUIContent c) { return c == null ? null : c.text; }

		// Records the control; for clickable controls tells whether the host clicked it this frame.
		internal static bool Draw(Rect r, GUIContent c, bool clickable)
		{
			TakeName();
			GuiFrame.Record(r, c);
			// A click on a disabled control is taken and does nothing.
			return clickable && GuiFrame.Clicked(r, Text(c)) && enabled;
		}

		public static void Label(Rect position, string text) { Draw(position, new GUIContent(text), false); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(position, new GUIContent(text), false); }
		public static void Label(Rect position, Texture image) { Draw(position, new GUIContent(image), false); }
		public static void Label(Rect position, GUIContent content) { Draw(position, content, false); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw(position, content, false); }

		public static void Box(Rect position, string text) { Draw(position, new GUIContent(text), false); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw(position, new GUIContent(text), false); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Draw(position, content, false); }

		public static bool Button(Rect position, string text) { return Draw(position, new GUIContent(text), true); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Draw(position, new GUIContent(text), true); }
		public static bool Button(Rect position, Texture image) { return Draw(position, new GUIContent(image), true); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Draw(position, new GUIContent(image), true); }
		public static bool Button(Rect position, GUIContent content) { return Draw(position, content, true); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Draw(position, content, true); }

		public static bool Toggle(Rect position, bool value, string text) { return Draw(position, new GUIContent(text), true) ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }

		public static string TextField(Rect position, string text) { return GuiFrame.Field(position, text, TakeName()); }
		public static string TextField(Rect position, string text, int maxLength) { return Clip(TextField(position, text), maxLength); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Clip(TextField(position, text), maxLength); }

		static string Clip(string s, int max) { return s != null && max > 0 && s.Length > max ? s.Substring(0, max) : s; }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, new GUIContent(text)); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, new GUIContent(text)); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content)
		{
			Draw(clientRect, content, false);
			GuiFrame.PushGroup(clientRect, true);
			try { func(id); }
			finally { GuiFrame.PopGroup(); }
			return clientRect;
		}

		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, new GUIContent(text)); }
		public static void BeginGroup(Rect position, GUIContent content)
		{
			Draw(position, content, false);
			GuiFrame.PushGroup(position, false);
		}
		public static void EndGroup() { GuiFrame.PopGroup(); }

		public static void SetNextControlName(string name) { s_NextName = name; }
		public static void FocusControl(string name) { GuiFrame.focusName = name; }
		public static string GetNameOfFocusedControl() { return GuiFrame.focusName ?? string.Empty; }
	}
}
