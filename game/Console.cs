/*
 * Holds an on-screen log of recent messages, filled through the static Log, Warning and Error
 * calls. While toggled on with the backtick key, the messages are drawn as colored labels over a
 * translucent black overlay.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ConsoleMsg
{
	public string msg;
	public ConsoleMsgType type;
}

public class Console : MonoBehaviour
{
	public GUISkin guiSkin = null;
	public Texture2D whiteBox = null;

	private List<ConsoleMsg> messages = new List<ConsoleMsg>();
	private GUIStyle guiStyle;
	private bool enabled = false;

	/// <summary>
	/// Set in Awake; the static methods dereference it, so they need an Awake to have run first.
	/// </summary>
	private static Console instance = null;

	void Awake()
	{
		instance = this;
		guiStyle = new GUIStyle(guiSkin.GetStyle("label"));
		guiStyle.normal.textColor = Color.white;
	}

	public static void Log(string msg)
	{
		instance.AddMsg(msg, ConsoleMsgType.log);
	}

	public static void Warning(string msg)
	{
		instance.AddMsg(msg, ConsoleMsgType.warning);
	}

	public static void Error(string msg)
	{
		instance.AddMsg(msg, ConsoleMsgType.error);
	}

	void AddMsg(string message, ConsoleMsgType messageType)
	{
		// The oldest message is dropped only once more than 20 are held, so the list peaks at 21
		// entries.
		if(messages.Count > 20)
			messages.RemoveAt(0);

		ConsoleMsg msg = new ConsoleMsg();
		msg.msg = message;
		msg.type = messageType;
		messages.Add(msg);
	}

	public static bool IsEnabled()
	{
		return instance.enabled;
	}

	void Update()
	{
		if(Input.GetKeyDown("`"))
			enabled = !enabled;

		// C clears the messages only while the console is showing.
		if(enabled && Input.GetKeyDown(KeyCode.C))
			messages.Clear();
	}

	void OnGUI()
	{
		if(enabled == false)
			return;

		GUI.skin = guiSkin;
		// A depth of -255 draws this GUI above GUI code at higher depths.
		GUI.depth = -255;

		// Tints the full-screen white texture to 40% black behind the text.
		GUI.color = new Color(0, 0, 0, 0.4f);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteBox);

		GUI.color = Color.white;

		foreach(ConsoleMsg msg in messages)
		{
			switch(msg.type)
			{
			case ConsoleMsgType.log:
				GUI.color = Color.white;
				break;
			case ConsoleMsgType.warning:
				GUI.color = Color.yellow;
				break;
			case ConsoleMsgType.error:
				GUI.color = Color.red;
				break;
			}
			GUILayout.Label(msg.msg, guiStyle);
		}
	}
}
