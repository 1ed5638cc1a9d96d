// Stand-in for Unity's Input: key, button, axis and mouse state set by the host and tests (SetKey, SetAxis, mousePosition).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, KeyCode> names;

		static string typed = "", typedNow = "";

		public static Vector3 mousePosition { get; set; }

		// Characters typed since the last frame (Engine.Type feeds them), as Unity's inputString.
		public static string inputString { get { return typedNow; } }
		internal static void Typed(string text) { typed += text.Replace("\r\n", "\n"); }

		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown) { if (held.Add(key)) pressed.Add(key); }
			else if (held.Remove(key) || pressed.Contains(key)) released.Add(key);
		}

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void BeginFrame()
		{
			typedNow = typed;
			typed = "";
			down = new HashSet<KeyCode>(pressed);
			up = new HashSet<KeyCode>(released);
			pressed.Clear();
			released.Clear();
		}

		internal static void Reset()
		{
			held.Clear(); pressed.Clear(); released.Clear(); down.Clear(); up.Clear(); axes.Clear();
			typed = typedNow = "";
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static bool anyKey { get { return held.Count > 0 || down.Count > 0; } }

		/// <summary>
		/// Axes driven by keys jump straight to -1, 0 or 1, and an unknown axis gives 0. Unity
		/// smooths axis values and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v) && v != 0f) return v;
			if (axisName == "Horizontal") return Pair(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
			if (axisName == "Vertical") return Pair(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
			return 0f;
		}

		static float Pair(KeyCode pos, KeyCode pos2, KeyCode neg, KeyCode neg2)
		{
			return (GetKey(pos) || GetKey(pos2) ? 1f : 0f) - (GetKey(neg) || GetKey(neg2) ? 1f : 0f);
		}

		// Unity's key names: "a", "1", "space", "left shift", "mouse 0", "`", "up", "enter" ...
		static KeyCode Key(string name)
		{
			if (names == null)
			{
				var map = new Dictionary<string, KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				{
					string s = k.ToString();
					if (s.StartsWith("Alpha")) s = s.Substring(5);
					else if (s.StartsWith("Mouse")) s = "mouse " + s.Substring(5);
					else if (s.EndsWith("Arrow")) s = s.Substring(0, s.Length - 5);
					else if (s.EndsWith("Control")) s = s.Replace("Control", " ctrl");
					var sb = new StringBuilder();
					foreach (char ch in s)
					{
						if (char.IsUpper(ch) && sb.Length > 0 && sb[sb.Length - 1] != ' ') sb.Append(' ');
						sb.Append(char.ToLowerInvariant(ch));
					}
					map[sb.ToString()] = k;
				}
				map["`"] = KeyCode.BackQuote; map["-"] = KeyCode.Minus; map["="] = KeyCode.Equals;
				map[","] = KeyCode.Comma; map["."] = KeyCode.Period; map["/"] = KeyCode.Slash;
				map["enter"] = KeyCode.KeypadEnter;
				names = map;
			}
			KeyCode key;
			if (!names.TryGetValue(name, out key)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return key;
		}
	}
}
