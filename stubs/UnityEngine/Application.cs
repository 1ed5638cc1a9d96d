// Stand-in for Unity's Application (web player): paths from UNITY_DATA_PATH/UNITY_ABSOLUTE_URL, level loading through Engine.Levels.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsWebPlayer; } }
		public static bool runInBackground { get; set; }

		public static string dataPath
		{
			get
			{
				string v = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				return string.IsNullOrEmpty(v) ? new Uri(Directory.GetCurrentDirectory()).AbsoluteUri : v;
			}
		}

		public static string absoluteURL
		{
			get
			{
				string v = Environment.GetEnvironmentVariable("UNITY_ABSOLUTE_URL");
				return string.IsNullOrEmpty(v) ? dataPath + "/WebPlayer.unity3d" : v;
			}
		}


		/// <summary>
		/// Nothing loads, unlike Unity: the name and an additive flag are only appended to
		/// Engine.loads.
		/// </summary>
		public static void LoadLevel(string name) { Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, true)); }

		// The page around the player is not rebuilt: browser calls are logged and recorded in Engine.External.
		public static void ExternalEval(string script) { Engine.External.Add(script); Console.WriteLine("ExternalEval: " + script); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			string call = functionName + "(" + string.Join(", ", args) + ")";
			Engine.External.Add(call);
			Console.WriteLine("ExternalCall: " + call);
		}

		/// <summary>
		/// Only logs the name; Unity saves a PNG file.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Console.WriteLine("CaptureScreenshot: " + filename); }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, Android, LinuxPlayer, FlashPlayer, NaCl
	}
}
