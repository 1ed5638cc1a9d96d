/*
 * Debug view that shows details of the latest key-down GUI event on screen and clears them when C
 * is pressed.
 */
using UnityEngine;

public class TabTest : MonoBehaviour
{
	public TabTest () : base()
	{
	}

	string keyLog = string.Empty;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.C))
			keyLog = string.Empty;
	}

	void OnGUI()
	{
		if(Event.current.type == EventType.KeyDown)
		{
			// Each key-down event replaces the log, so only the latest event is shown.
			keyLog = string.Empty;
			keyLog += "[" + Event.current.keyCode + "]" + "\n";
			keyLog += "[" + Event.current.GetHashCode() + "]" + "\n";
			keyLog += "[" + Event.current.button + "]" + "\n";
			keyLog += "[" + Event.current.character + "]" + "\n";
			keyLog += "[" + Event.current.ToString() + "]" + "\n";
			keyLog += "[" + Event.current.GetType() + "]" + "\n";

			// Both checks fire on a tab character, and each adds its own marker line.
			if(Event.current.character == '\t')	{keyLog += "[FUCKING GOT YOU]\n";}
			if(Event.current.character == '\t') {keyLog += "[FUCKING GOT YOU TOO]\n";}
		}

		GUI.Label(new Rect(10, 200, 800, 200), "Keys5:\n" + keyLog);
	}
}
