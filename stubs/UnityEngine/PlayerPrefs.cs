// Stand-in for Unity's PlayerPrefs: an in-memory store; Save() writes it to the file named by UNITY_PREFS_FILE, which is read at first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;

		static Dictionary<string, object> Store
		{
			get
			{
				if (store != null) return store;
				store = new Dictionary<string, object>();
				string file = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
				if (!string.IsNullOrEmpty(file) && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i") store[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") store[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else store[key] = v;
					}
				return store;
			}
		}

		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { Store.Remove(key); }

		public static void Save()
		{
			string file = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
			// With UNITY_PREFS_FILE unset, Save does nothing here and values last only for this
			// process, while Unity always writes preferences to disk, and also does so on quit
			// without a Save call.
			if (string.IsNullOrEmpty(file)) return;
			var sb = new StringBuilder();
			foreach (var pair in Store)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string v = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		internal static void Reset() { store = new Dictionary<string, object>(); }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
