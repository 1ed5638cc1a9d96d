// The start: does the Unity web player's part (paths, levels, the first scene, frames) and reads
// commands on stdin: key <KeyCode>, click <text>, type <text>, wait <seconds>, quit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string root = GameLevels.FindRoot();
		// The prefs file has a fixed name in the temp folder, so saved prefs carry over from one
		// run to the next.
		GameLevels.SetPaths(root, Path.Combine(Path.GetTempPath(), "game-playerprefs.txt"));
		using (WebServices services = GameLevels.StartServices())
		{
			GameLevels.RegisterLevels();
			GameLevels.Boot();

			var commands = new BlockingCollection<string>();
			// Standard input is read on its own thread into a blocking queue, so the frame loop
			// never blocks on ReadLine. The queue is closed at end of input.
			var reader = new Thread(() =>
			{
				string line;
				while ((line = System.Console.ReadLine()) != null) commands.Add(line);
				commands.CompleteAdding();
			});
			// As a background thread, the reader does not keep the process alive after Main
			// returns.
			reader.IsBackground = true;
			reader.Start();

			string shown = null;
			float waitLeft = 0f;
			KeyCode? pressed = null;
			while (true)
			{
				if (waitLeft <= 0f)
				{
					string command;
					// A new command is taken only once any wait has run out, and the call waits at
					// most 16 ms for one.
					if (commands.TryTake(out command, 16))
					{
						if (!Run(command, ref waitLeft, ref pressed)) break;
					}
					else if (commands.IsCompleted) break;
				}
				Engine.Step();
				// Each step counts as 1/60 s, so "wait 1" runs about 60 frames before the next
				// command is read.
				waitLeft -= 1f / 60f;
				// A pressed key is held down for exactly one step and then released.
				if (pressed != null) { Input.SetKey(pressed.Value, false); pressed = null; }
				string drawn = string.Join(" | ", Engine.Drawn);
				// A line is printed only when the drawn text differs from the last line printed.
				if (drawn != shown)
				{
					shown = drawn;
					System.Console.WriteLine("[" + Time.time.ToString("0.00") + "] " + drawn);
				}
			}
			// Prefs are saved inside the using block, before the web services are disposed.
			PlayerPrefs.Save();
		}
		return 0;
	}

	static bool Run(string command, ref float waitLeft, ref KeyCode? pressed)
	{
		string verb = command.Trim(), arg = string.Empty;
		int space = verb.IndexOf(' ');
		// For "type hello world", verb becomes "type" and arg becomes "hello world".
		if (space > 0) { arg = verb.Substring(space + 1); verb = verb.Substring(0, space); }
		switch (verb)
		{
			case "quit": return false;
			// Parsing uses the invariant culture, so "0.5" is read the same way under any locale.
			case "wait": waitLeft = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture); break;
			case "click": Engine.Click(arg); break;
			case "type": Engine.Type(arg); break;
			case "key":
				KeyCode key;
				// The parse ignores case, so "key space" matches KeyCode.Space.
				if (Enum.TryParse(arg, true, out key)) { Input.SetKey(key, true); pressed = key; }
				else System.Console.WriteLine("unknown key: " + arg);
				break;
			case "": break;
			default: System.Console.WriteLine("commands: key <KeyCode>, click <text>[#n], type <text>, wait <seconds>, quit"); break;
		}
		return true;
	}
}
