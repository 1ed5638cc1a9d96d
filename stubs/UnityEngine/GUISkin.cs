// Stand-in for Unity's GUISkin: the built-in styles plus named custom styles; an unknown name gives a blank style, never null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = Make("box", 3), button = Make("button", 6, 6, 3, 3), toggle = Make("toggle", 15, 0, 3, 0), label = Make("label", 2),
			textField = Make("textfield", 3), textArea = Make("textarea", 3), window = Make("window", 8, 8, 18, 8),
			horizontalSlider = Make("horizontalslider", 0), horizontalSliderThumb = Make("horizontalsliderthumb", 0),
			verticalSlider = Make("verticalslider", 0), verticalSliderThumb = Make("verticalsliderthumb", 0),
			horizontalScrollbar = Make("horizontalscrollbar", 0), verticalScrollbar = Make("verticalscrollbar", 0),
			scrollView = Make("scrollview", 0);
		public GUIStyle[] customStyles = new GUIStyle[0];
		readonly Dictionary<string, GUIStyle> extra = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		static GUISkin s_Default;
		internal static GUISkin Default { get { if (s_Default == null) s_Default = new GUISkin { name = "GameSkin" }; return s_Default; } }

		static GUIStyle Make(string name, int pad) { return Make(name, pad, pad, pad, pad); }
		static GUIStyle Make(string name, int l, int r, int t, int b)
		{
			GUIStyle s = new GUIStyle { name = name, padding = new RectOffset(l, r, t, b) };
			s.normal.textColor = Color.white;
			return s;
		}

		GUIStyle[] BuiltIn()
		{
			return new[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb,
				verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar, scrollView };
		}

		public GUIStyle FindStyle(string styleName)
		{
			if (string.IsNullOrEmpty(styleName)) return null;
			foreach (GUIStyle s in BuiltIn())
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null)
				foreach (GUIStyle s in customStyles)
					if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			GUIStyle found;
			if (!extra.TryGetValue(styleName, out found))
				extra[styleName] = found = new GUIStyle { name = styleName };
			return found;
		}

		public GUIStyle GetStyle(string styleName) { return FindStyle(styleName) ?? new GUIStyle(); }
	}
}
