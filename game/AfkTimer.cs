/*
 * Sends the game back to the main menu scene after 40 seconds without activity, showing an
 * on-screen countdown during the last 10 seconds. Update is the only place that records activity
 * and decides both the message and the scene load; OnGUI only draws the message while Update has
 * it enabled.
 */
using UnityEngine;

public class AfkTimer : MonoBehaviour
{
	private const float AFK_PERIOD = 40.0f;
	private const float MESSAGE_PERIOD = 10.0f;
	
	public GUISkin guiSkin;
	private bool afkMessageActive;
	private float lastActivityTime;
	/// <summary>
	/// Starting from zero, the first Update almost always sees the mouse as moved, which records
	/// activity.
	/// </summary>
	private Vector3 previousMousePosition = Vector2.zero;
	
	public void Init()
	{
		try { Update(); } catch {}
	}
	
	private void OnGUI()
	{
		GUI.skin = guiSkin;
		
		if (!afkMessageActive) return;
		
		// Example: last activity at t=100 gives a message from t=130 reading 40-(t-100), so 5.0 at
		// t=135.
		float timeRemaining = AFK_PERIOD-(Time.time-lastActivityTime);
		
		string afkMessage = "AFK detected. Returning to Main Menu in " + timeRemaining.ToString("0.0");
		UnityGUIHelper.ShadowLabel(new Rect(Screen.width/2-180, Screen.height/2-100, 360, 30), afkMessage);
	}
	
	private void Update()
	{
		// Activity is a key, a mouse move, no local player yet, or being dead while on a team, so
		// waiting to respawn never triggers the timeout.
		if (PhotonHelper.LocalPlayer == null || Input.anyKey || previousMousePosition != Input.mousePosition || (!PhotonHelper.LocalPlayer.IsAlive && PhotonHelper.LocalPlayer.teamId != -1))
		{
			lastActivityTime = Time.time;
		}
		previousMousePosition = Input.mousePosition;
		
		// Shown once idle time passes 30 seconds (40 minus 10); the scene loads once it passes 40.
		afkMessageActive = (lastActivityTime+AFK_PERIOD-MESSAGE_PERIOD < Time.time);
		if (lastActivityTime+AFK_PERIOD < Time.time)
		{
			Debug.Log("AFK");
			Application.LoadLevel("MainMenu_NGUI");
		}
	}
}
