// Stand-in for the Playtomic analytics package: the calls the game makes are queued and, on ForceSend, recorded as sent; there is no network.
using System.Collections.Generic;

public static class Playtomic
{
	public static readonly Playtomic_Log Log = new Playtomic_Log();

	public static void Initialise(int gameId, string gameGuid, string apiKey) { }
}

public class Playtomic_Log
{
	public readonly List<string> Queued = new List<string>();
	public readonly List<string> Sent = new List<string>();

	public void View()
	{
		Queued.Add("view");
	}

	public void Play()
	{
		Queued.Add("play");
	}

	// A unique metric is counted once per session.
	public void CustomMetric(string name, string group, bool unique = false)
	{
		string m = "custom " + group + "/" + name + (unique ? " unique" : "");
		if (unique && (Queued.Contains(m) || Sent.Contains(m))) return;
		Queued.Add(m);
	}

	public void LevelCounterMetric(string name, string level)
	{
		Queued.Add("levelcounter " + level + "/" + name);
	}

	public void ForceSend()
	{
		Sent.AddRange(Queued);
		Queued.Clear();
	}
}
