// Stand-in for the Unity player's IMGUI pass: what was drawn each frame, and the host's clicks and typing.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static partial class Engine
	{
		// Texts drawn in the last frame: IMGUI controls, then enabled GUITexts and NGUI labels on active objects.
		public static List<string> Drawn { get; private set; } = new List<string>();

		// The next frame's Button/Toggle showing this text or tooltip (or a blank button under it) returns true;
		// an NGUI label with this text gets its button clicked if no IMGUI control took the click.
		// "text#n" names the n-th of the controls showing that text.
		public static void Click(string text) { GuiFrame.pendingClicks.Add(text); }

		// Text goes, in order, into the first (or focused) text field drawn in the coming frames;
		// each newline is a KeyDown Return event in the frame after the text before it went in.
		// The same text is Input.inputString in the next frame (NGUI inputs read it).
		public static void Type(string text)
		{
			if (string.IsNullOrEmpty(text)) return;
			Input.Typed(text);
			string run = string.Empty;
			foreach (char ch in text)
			{
				if (ch == '\n')
				{
					if (run.Length > 0) GuiFrame.typeQueue.Enqueue(run);
					GuiFrame.typeQueue.Enqueue("\n");
					run = string.Empty;
				}
				else if (ch != '\r') run += ch;
			}
			if (run.Length > 0) GuiFrame.typeQueue.Enqueue(run);
		}

		internal static void BeginGui() { GuiFrame.Begin(); }
		internal static void EndGui() { Drawn = GuiFrame.End(); }

		internal static void ResetGui()
		{
			GuiFrame.ResetAll();
			Drawn = new List<string>();
			QualitySettings.currentLevel = QualityLevel.Good;
			RenderSettings.fog = false;
			AudioListener.volume = 1;
			Shader.globalMaximumLOD = int.MaxValue;
		}
	}

	internal static class GuiFrame
	{
		class Pending { public string text; public int target = -1, skip; public Rect targetRect; public bool used; }
		struct Group { public Vector2 offset; public int layoutDepth, floor; }
		class LGroup { public Rect rect; public bool horiz; public float cx, cy, usedW, usedH; }

		internal static readonly List<string> pendingClicks = new List<string>();
		internal static readonly Queue<string> typeQueue = new Queue<string>();
		internal static string focusName;
		static GameObject selected;
		internal static Rect lastRect;

		static List<string> texts = new List<string>(), lastTexts = new List<string>();
		static List<Rect> rects = new List<Rect>(), lastRects = new List<Rect>();
		static List<Rect> buttons = new List<Rect>(), lastButtons = new List<Rect>();
		static List<bool> blanks = new List<bool>(), lastBlanks = new List<bool>();
		static List<int> before = new List<int>(), lastBefore = new List<int>();
		static readonly List<Pending> clicks = new List<Pending>();
		static readonly HashSet<string> fieldNames = new HashSet<string>();
		static readonly List<Group> groups = new List<Group>();
		static readonly List<LGroup> layout = new List<LGroup>();
		static string typingNow;
		static bool typed;
		static KeyCode[] s_Keys;
		static Vector3 lastMouse;
		static readonly Dictionary<Type, MemberInfo> labelText = new Dictionary<Type, MemberInfo>();

		internal static void ResetAll()
		{
			pendingClicks.Clear();
			typeQueue.Clear();
			clicks.Clear();
			focusName = null;
			selected = null;
			texts = new List<string>(); lastTexts = new List<string>();
			rects = new List<Rect>(); lastRects = new List<Rect>();
			buttons = new List<Rect>(); lastButtons = new List<Rect>();
			blanks = new List<bool>(); lastBlanks = new List<bool>();
			before = new List<int>(); lastBefore = new List<int>();
			fieldNames.Clear();
			typingNow = null;
			typed = false;
			GUI.ResetState();
			GUIUtility.hotControl = 0;
			Event.current = new Event();
			ResetGroups();
		}

		static void ResetGroups()
		{
			groups.Clear();
			layout.Clear();
			groups.Add(new Group { offset = Vector2.zero, layoutDepth = 0, floor = 1 });
			Rect screen = new Rect(0, 0, Screen.width, Screen.height);
			layout.Add(new LGroup { rect = screen, cx = 0, cy = 0 });
			lastRect = new Rect(0, 0, 1, 1);
		}

		internal static void Begin()
		{
			lastTexts = texts; lastRects = rects; lastButtons = buttons; lastBlanks = blanks; lastBefore = before;
			texts = new List<string>(); rects = new List<Rect>(); buttons = new List<Rect>(); blanks = new List<bool>(); before = new List<int>();
			clicks.Clear();
			foreach (string t in pendingClicks)
				clicks.Add(Target(t));
			pendingClicks.Clear();
			GUI.ResetState();
			GUIUtility.s_NextId = 0;
			ResetGroups();
			typed = false;
			typingNow = null;
			bool enter = false;
			if (typeQueue.Count > 0)
			{
				if (typeQueue.Peek() == "\n") { typeQueue.Dequeue(); enter = true; }
				else typingNow = typeQueue.Peek();
			}
			Event.current = MakeEvent(enter);
		}

		static Event MakeEvent(bool enter)
		{
			Event e = new Event();
			Vector3 mp = Input.mousePosition, last = lastMouse;
			lastMouse = mp;
			e.mousePosition = new Vector2(mp.x, Screen.height - mp.y);
			if (enter) { e.type = EventType.KeyDown; e.keyCode = KeyCode.Return; e.character = '\n'; return e; }
			if (s_Keys == null)
			{
				List<KeyCode> keys = new List<KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
					if (k != KeyCode.None && (k < KeyCode.Mouse0 || k > KeyCode.Mouse6) && !keys.Contains(k)) keys.Add(k);
				s_Keys = keys.ToArray();
			}
			foreach (KeyCode k in s_Keys)
			{
				if (!Input.GetKeyDown(k)) continue;
				e.type = EventType.KeyDown;
				e.keyCode = k;
				if (k == KeyCode.Return || k == KeyCode.KeypadEnter) e.character = '\n';
				// The key's character, from its name (the stand-in's key values are not character codes).
				else if (k == KeyCode.Backspace) e.character = '\b';
				else if (k == KeyCode.Tab) e.character = '\t';
				else if (k == KeyCode.Space) e.character = ' ';
				else if (k >= KeyCode.A && k <= KeyCode.Z) e.character = (char)('a' + (k - KeyCode.A));
				else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) e.character = (char)('0' + (k - KeyCode.Alpha0));
				return e;
			}
			for (int b = 0; b < 3; b++)
			{
				if (Input.GetMouseButtonDown(b)) { e.type = EventType.MouseDown; e.button = b; return e; }
				if (Input.GetKeyUp(KeyCode.Mouse0 + b)) { e.type = EventType.MouseUp; e.button = b; return e; }
				if (Input.GetMouseButton(b) && mp != last) { e.type = EventType.MouseDrag; e.button = b; return e; }
			}
			e.type = EventType.Repaint;
			return e;
		}

		internal static List<string> End()
		{
			if (typed && typeQueue.Count > 0) typeQueue.Dequeue();
			if (focusName != null && !fieldNames.Contains(focusName)) focusName = null;
			fieldNames.Clear();
			List<string> drawn = new List<string>(texts);
			List<Component> labels = new List<Component>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Component)))
			{
				Component c = o as Component;
				if (c == null || !c.gameObject.activeInHierarchy) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.enabled) continue;
				GUIText gt = c as GUIText;
				string s = gt != null ? gt.text : LabelText(c);
				if (string.IsNullOrEmpty(s)) continue;
				drawn.Add(s);
				if (gt == null) labels.Add(c);
			}
			foreach (Pending p in clicks)
				if (!p.used) ClickLabel(labels, p.text, p.skip);
			clicks.Clear();
			ResetGroups();
			return drawn;
		}

		// Text of an NGUI label (the game assembly's UILabel): its public string member "text".
		static string LabelText(Component c)
		{
			Type t = c.GetType();
			MemberInfo m;
			if (!labelText.TryGetValue(t, out m))
			{
				for (Type b = t; b != null && m == null; b = b.BaseType)
					if (b.Name == "UILabel")
						m = (MemberInfo)t.GetProperty("text", typeof(string)) ?? t.GetField("text");
				labelText[t] = m;
			}
			PropertyInfo pi = m as PropertyInfo;
			FieldInfo fi = m as FieldInfo;
			string s = pi != null ? pi.GetValue(c, null) as string : fi != null ? fi.GetValue(c) as string : null;
			// NGUI colour codes ([rrggbb] and [-]) are not drawn.
			return s == null ? null : Regex.Replace(s, @"\[([0-9a-fA-F]{6}|-)\]", string.Empty);
		}

		// A click on an NGUI label reaches the nearest object with a collider at or above it, as the UI camera's
		// click does: press, selection, release, click.
		static void ClickLabel(List<Component> labels, string text, int skip)
		{
			foreach (Component c in labels)
			{
				if (LabelText(c) != text || skip-- > 0) continue;
				for (Transform t = c.transform; t != null; t = t.parent)
				{
					if (t.GetComponent(typeof(Collider)) == null) continue;
					GameObject go = t.gameObject;
					const SendMessageOptions opt = SendMessageOptions.DontRequireReceiver;
					go.SendMessage("OnPress", true, opt);
					if (selected != go)
					{
						if (selected != null) selected.SendMessage("OnSelect", false, opt);
						selected = go;
						go.SendMessage("OnSelect", true, opt);
					}
					go.SendMessage("OnPress", false, opt);
					go.SendMessage("OnClick", opt);
					return;
				}
			}
		}

		static Vector2 Offset { get { return groups[groups.Count - 1].offset; } }

		internal static void Record(Rect r, GUIContent c)
		{
			lastRect = r;
			if (c == null) return;
			Rect abs = new Rect(r.x + Offset.x, r.y + Offset.y, r.width, r.height);
			if (!string.IsNullOrEmpty(c.tooltip) && r.Contains(Event.current.mousePosition)) GUI.s_Tooltip = c.tooltip;
			if (string.IsNullOrEmpty(c.text) || c.text.Trim().Length == 0) return;
			// A shadow (the same text again a pixel or two away) is listed once.
			int n = texts.Count - 1;
			if (n >= 0 && texts[n] == c.text && Mathf.Abs(rects[n].x - abs.x) <= 2 && Mathf.Abs(rects[n].y - abs.y) <= 2) return;
			texts.Add(c.text);
			rects.Add(abs);
			before.Add(buttons.Count);
		}

		// A click on a text that no button shows goes to a blank button it was drawn over or beside in the last
		// frame, as captions of blank buttons and toggles are: first the blank button drawn just before the text,
		// else the one under the text, else the nearest one on its row.
		static Pending Target(string text)
		{
			Pending p = new Pending { text = text };
			Match m = Regex.Match(text, @"^(.+)#([1-9][0-9]*)$");
			if (m.Success && !lastTexts.Contains(text)) { p.text = m.Groups[1].Value; p.skip = int.Parse(m.Groups[2].Value) - 1; }
			int i = lastTexts.IndexOf(p.text);
			for (int n = p.skip; n > 0 && i >= 0; n--) i = lastTexts.IndexOf(p.text, i + 1);
			if (i < 0) return p;
			Rect l = lastRects[i];
			int prev = lastBefore[i] - 1;
			if (prev >= 0 && Near(l, prev) < 20) { p.target = prev; p.targetRect = lastButtons[prev]; return p; }
			float best = 20;
			for (int b = 0; b < lastButtons.Count; b++)
			{
				float d = Near(l, b);
				if (d < best) { best = d; p.target = b; p.targetRect = lastButtons[b]; }
			}
			return p;
		}

		// How near a caption is to a blank button of the last frame: below zero under it, else the gap along its row.
		static float Near(Rect l, int b)
		{
			Rect r = lastButtons[b];
			if (!lastBlanks[b]) return float.MaxValue;
			if (l.x >= r.x && l.x < r.xMax && l.y >= r.y && l.y < r.yMax) return -1 / Mathf.Max(1, r.width * r.height);
			if (Mathf.Min(l.yMax, r.yMax) - Mathf.Max(l.y, r.y) <= 0) return float.MaxValue;
			return Mathf.Max(Mathf.Max(r.x - l.xMax, l.x - r.xMax), 0);
		}

		static bool Same(Rect a, Rect b) { return Mathf.Abs(a.x - b.x) < 1 && Mathf.Abs(a.y - b.y) < 1 && Mathf.Abs(a.width - b.width) < 1 && Mathf.Abs(a.height - b.height) < 1; }

		internal static bool Clicked(Rect r, string text, string tooltip)
		{
			bool blank = text == null || text.Trim().Length == 0;
			Rect abs = new Rect(r.x + Offset.x, r.y + Offset.y, r.width, r.height);
			int seq = buttons.Count;
			buttons.Add(abs);
			blanks.Add(blank);
			foreach (Pending p in clicks)
			{
				if (p.used) continue;
				bool named = (!blank && p.text == text) || (!string.IsNullOrEmpty(tooltip) && p.text == tooltip);
				if ((named && p.skip-- <= 0) || (blank && p.target >= 0 && Same(abs, p.targetRect) && (p.target == seq || !TargetAhead(p, seq))))
				{
					p.used = true;
					return true;
				}
			}
			return false;
		}

		// Whether the targeted blank button, by its place in the frame, is still to come.
		static bool TargetAhead(Pending p, int seq) { return p.target > seq && p.target < lastButtons.Count; }

		internal static string Field(Rect r, string text, string name)
		{
			string t = text ?? string.Empty;
			fieldNames.Add(name ?? string.Empty);
			string input = typingNow + (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Backspace ? "\b" : null);
			if (input.Length > 0 && !typed && GUI.enabled && (focusName == null || focusName == name))
			{
				// A backspace erases the character before it.
				foreach (char ch in input) t = ch != '\b' ? t + ch : t.Substring(0, Math.Max(0, t.Length - 1));
				typed = true;
			}
			Record(r, new GUIContent(t));
			return t;
		}

		internal static void PushGroup(Rect r, bool withLayout) { PushGroup(r, withLayout, Vector2.zero); }

		static void PushGroup(Rect r, bool withLayout, Vector2 scroll)
		{
			groups.Add(new Group { offset = Offset + new Vector2(r.x, r.y) - scroll, layoutDepth = layout.Count, floor = layout.Count + (withLayout ? 1 : 0) });
			// Inside a group the mouse position is in the group's own coordinates.
			Event.current.mousePosition -= new Vector2(r.x, r.y) - scroll;
			if (withLayout) layout.Add(new LGroup { rect = new Rect(0, 0, r.width, r.height) });
		}

		internal static void PopGroup()
		{
			if (groups.Count <= 1) return;
			int depth = groups[groups.Count - 1].layoutDepth;
			Vector2 offset = Offset;
			groups.RemoveAt(groups.Count - 1);
			Event.current.mousePosition += offset - Offset;
			if (layout.Count > depth) layout.RemoveRange(depth, layout.Count - depth);
		}

		static LGroup Top { get { return layout[layout.Count - 1]; } }

		static void Apply(GUILayoutOption[] options, ref float w, ref float h, ref bool fixedW)
		{
			if (options == null) return;
			foreach (GUILayoutOption o in options)
			{
				if (o == null) continue;
				if (o.height) h = o.value;
				else { w = o.value; fixedW = true; }
			}
		}

		static Rect Advance(LGroup g, float w, float h)
		{
			Rect r;
			if (g.horiz) { r = new Rect(g.cx, g.rect.y, w, h); g.cx += w; g.usedH = Mathf.Max(g.usedH, h); }
			else { r = new Rect(g.rect.x, g.cy, w, h); g.cy += h; g.usedW = Mathf.Max(g.usedW, w); }
			return r;
		}

		// Places a layout control: stacked down a vertical group (taking its width), across a horizontal one.
		internal static Rect LayoutRect(Vector2 size, GUILayoutOption[] options, bool fixedW)
		{
			LGroup g = Top;
			float w = size.x, h = size.y;
			Apply(options, ref w, ref h, ref fixedW);
			if (!g.horiz && !fixedW) w = Mathf.Max(w, g.rect.width);
			lastRect = Advance(g, w, h);
			return lastRect;
		}

		internal static void Space(float pixels)
		{
			LGroup g = Top;
			if (g.horiz) g.cx += pixels; else g.cy += pixels;
		}

		internal static void BeginLayout(bool horiz, GUILayoutOption[] options)
		{
			LGroup p = Top;
			float x = p.horiz ? p.cx : p.rect.x, y = p.horiz ? p.rect.y : p.cy;
			float w = p.horiz ? Mathf.Max(0, p.rect.xMax - x) : p.rect.width, h = Mathf.Max(0, p.rect.yMax - y);
			bool fixedW = false;
			Apply(options, ref w, ref h, ref fixedW);
			layout.Add(new LGroup { rect = new Rect(x, y, w, h), horiz = horiz, cx = x, cy = y });
		}

		internal static void EndLayout()
		{
			if (layout.Count <= Math.Max(1, groups[groups.Count - 1].floor)) return;
			LGroup g = Top;
			layout.RemoveAt(layout.Count - 1);
			float w = g.horiz ? g.cx - g.rect.x : Mathf.Max(g.usedW, Top.horiz ? 0 : g.rect.width);
			float h = g.horiz ? g.usedH : g.cy - g.rect.y;
			lastRect = Advance(Top, w, h);
		}

		internal static void BeginScroll(Vector2 scroll, GUILayoutOption[] options)
		{
			LGroup p = Top;
			float w = p.horiz ? Mathf.Max(0, p.rect.xMax - p.cx) : p.rect.width, h = Mathf.Max(0, p.rect.yMax - (p.horiz ? p.rect.y : p.cy));
			Rect r = LayoutRect(new Vector2(w, h), options, false);
			PushGroup(r, true, scroll);
			Top.rect = new Rect(0, 0, r.width, float.MaxValue / 4);
		}

		internal static void EndScroll() { PopGroup(); }
	}
}
