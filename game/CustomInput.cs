/*
 * Maps each gameplay action to a key, loading the map from PlayerPrefs with built-in defaults when
 * the class is first used. Key queries go through Unity's Input by action instead of by key.
 * Changes and resets are written back to PlayerPrefs so they persist.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomInput
{
	public enum Action
	{
		Sprint,
		Fire1,
		Fire2,
		Reload,
		Binoculars,
		QuickMelee,
		Jump,
		MoveForward,
		MoveBackward,
		MoveLeft,
		MoveRight,
		Use,
		Buy,
		Chat,
		TeamChat,
		Slot_1,
		Slot_2,
		Slot_3,
		Slot_4,
		Slot_5,
		Fullscreen,
		Crouch
	}

	static Dictionary<Action, KeyCode> actionToKeyMap = null;

	static CustomInput()
	{
		RemapKeys(false);
	}

	/// <summary>
	/// Builds a fresh map on each call, so a reset replaces every entry. Each of the 22 actions
	/// gets one LoadMap call, so lookups by action find a key.
	/// </summary>
	static void RemapKeys(bool resetPref)
	{
		actionToKeyMap = new Dictionary<Action, KeyCode>();

		LoadMap(Action.Sprint, KeyCode.LeftShift, resetPref);
		LoadMap(Action.Fire1, KeyCode.Mouse0, resetPref);
		LoadMap(Action.Fire2, KeyCode.Mouse1, resetPref);
		LoadMap(Action.Reload, KeyCode.R, resetPref);
		LoadMap(Action.Binoculars, KeyCode.Z, resetPref);
		LoadMap(Action.QuickMelee, KeyCode.Q, resetPref);
		LoadMap(Action.Jump, KeyCode.Space, resetPref);        //space
		LoadMap(Action.MoveForward, KeyCode.W, resetPref);
		LoadMap(Action.MoveBackward, KeyCode.S, resetPref);
		LoadMap(Action.MoveLeft, KeyCode.A, resetPref);
		LoadMap(Action.MoveRight, KeyCode.D, resetPref);
		LoadMap(Action.Use, KeyCode.E, resetPref);
		LoadMap(Action.Buy, KeyCode.B, resetPref);
		LoadMap(Action.Chat, KeyCode.Return, resetPref);
		LoadMap(Action.TeamChat, KeyCode.T, resetPref);
		LoadMap(Action.Slot_1, KeyCode.Alpha1, resetPref);
		LoadMap(Action.Slot_2, KeyCode.Alpha2, resetPref);
		LoadMap(Action.Slot_3, KeyCode.Alpha3, resetPref);
		LoadMap(Action.Slot_4, KeyCode.Alpha4, resetPref);
		LoadMap(Action.Slot_5, KeyCode.Alpha5, resetPref);
		LoadMap(Action.Fullscreen, KeyCode.F, resetPref);
		LoadMap(Action.Crouch, KeyCode.C, resetPref);
	}

	static void LoadMap(Action action, KeyCode defaultMapping, bool resetPref)
	{
		// Prefs are keyed by the action's name, e.g. Action.Reload, and hold the key code as an
		// int. The default is used when none is stored or it was just deleted.
		string prefString = "Action." + action.ToString();

		if(resetPref)
			PlayerPrefs.DeleteKey(prefString);

		actionToKeyMap.Add(action, (KeyCode)PlayerPrefs.GetInt(prefString, (int)defaultMapping));
	}

	public static bool GetKeyDown(Action action)
	{
		return Input.GetKeyDown(actionToKeyMap[action]);
	}

	public static bool GetKeyUp(Action action)
	{
		return Input.GetKeyUp(actionToKeyMap[action]);
	}

	public static bool GetKey(Action action)
	{
		return Input.GetKey(actionToKeyMap[action]);
	}

	public static KeyCode GetKeyForAction(Action action)
	{
		return actionToKeyMap[action];
	}

	/// <summary>
	/// Updates the live map and the stored pref together, so the choice survives a restart.
	/// </summary>
	public static void SetKeyForAction(Action action, KeyCode code)
	{
		actionToKeyMap[action] = code;
		PlayerPrefs.SetInt("Action." + action.ToString(), (int)code);
	}

	/// <summary>
	/// Deletes each stored key before reloading, so every action falls back to its default.
	/// </summary>
	public static void ResetToDefaults()
	{
		RemapKeys(true);
	}
}
