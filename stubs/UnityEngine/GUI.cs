// Stand-in for Unity's immediate-mode GUI (GUI): controls record their text; clicks and typing come from Engine.Click/Type.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		internal static string s_Tooltip = string.Empty;
		internal static string s_NextName;

		public static GUISkin skin
		{
			get { if (s_Skin == null) s_Skin = GUISkin.Default; return s_Skin; }
			set { s_Skin = value; }
		}

		public static string tooltip { get { return s_Tooltip; } }

		// Unity starts every OnGUI with these settings.
		internal static void ResetState()
		{
			s_Skin = null;
			color = Color.white;
			enabled = true;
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
			return clickable && GuiFrame.Clicked(r, Text(c), c == null ? null : c.tooltip) && enabled;
		}

		public static void Label(Rect position, string text) { Draw(position, new GUIContent(text), false); }
		/// <summary>
		/// The style argument is ignored here and only the text is recorded, whereas Unity draws
		/// the label with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Draw(position, new GUIContent(text), false); }
		public static void Label(Rect position, Texture image) { Draw(position, new GUIContent(image), false); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw(position, content, false); }

		public static void Box(Rect position, string text) { Draw(position, new GUIContent(text), false); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw(position, new GUIContent(text), false); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Draw(position, content, false); }

		public static bool Button(Rect position, string text) { return Draw(position, new GUIContent(text), true); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Draw(position, content, true); }

		public static string TextField(Rect position, string text) { return GuiFrame.Field(position, text, TakeName()); }

		/// <summary>
		/// Empty here, so nothing is recorded or drawn; Unity draws the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, new GUIContent(text)); }
		static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content)
		{
			Draw(clientRect, content, false);
			GuiFrame.PushGroup(clientRect, true);
			try { func(id); }
			finally { GuiFrame.PopGroup(); }
			// The rectangle always comes back as given, whereas Unity's window returns it moved
			// when the window is dragged.
			return clientRect;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, new GUIContent()); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, new GUIContent(text)); }
		static void BeginGroup(Rect position, GUIContent content)
		{
			Draw(position, content, false);
			GuiFrame.PushGroup(position, false);
		}
		public static void EndGroup() { GuiFrame.PopGroup(); }

		public static void SetNextControlName(string name) { s_NextName = name; }
		public static void FocusControl(string name) { GuiFrame.focusName = name; }
	}
}
