// Stand-in for Unity's GUISkin: the built-in styles plus named ones; an unknown name gives a blank style of that name, never null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
		public GUIStyle box = Make("box", 3), button = Make("button", 6, 6, 3, 3), toggle = Make("toggle", 15, 0, 3, 0), label = Make("label", 2),
			textField = Make("textfield", 3);
		Dictionary<string, GUIStyle> m_Named = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		static GUISkin s_Default;
		internal static GUISkin Default { get { if (s_Default == null) s_Default = new GUISkin(); return s_Default; } }

		static GUIStyle Make(string name, int pad) { return Make(name, pad, pad, pad, pad); }
		static GUIStyle Make(string name, int l, int r, int t, int b) { return new GUIStyle { name = name, padding = new RectOffset(l, r, t, b) }; }

		public GUIStyle FindStyle(string styleName)
		{
			if (string.IsNullOrEmpty(styleName)) return new GUIStyle();
			foreach (GUIStyle s in new[] { box, button, toggle, label, textField })
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			GUIStyle found;
			// An unknown name gets a new blank style that later lookups reuse, whereas Unity's
			// FindStyle gives null.
			if (!m_Named.TryGetValue(styleName, out found))
			{
				Dictionary<string, GUIStyle> named = new Dictionary<string, GUIStyle>(m_Named, StringComparer.OrdinalIgnoreCase);
				named[styleName] = found = new GUIStyle { name = styleName };
				m_Named = named;
			}
			return found;
		}

		public GUIStyle GetStyle(string styleName) { return FindStyle(styleName); }
	}
}
