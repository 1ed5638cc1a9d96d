/*
 * Draws a full-screen gradient texture while enabled, and the local player's events switch it on
 * and off. It waits for the local player to join, then subscribes to that player's event manager:
 * spawning hides the overlay, death shows it and the binoculars action flips it.
 */
using UnityEngine;

public class GradientOverlay : MonoBehaviour
{
	public Texture2D gradientTexture;
	public float strength = 1.0f;

	void Start()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventPlayerJoined>(OnEventPlayerJoined);
	}
	
	void OnEventPlayerJoined(EventPlayerJoined e)
	{
		if (PhotonHelper.LocalPlayer == null || e.playerId != PhotonHelper.LocalPlayer.playerId)
		{
			return;
		}
		
		// These listeners go on the per-player event manager, which needs the local player id, so
		// subscribing has to wait for the join.
		EventManager eventManager = EventManagerFactory.GetEventManager(PhotonHelper.LocalPlayer.playerId);
		eventManager.AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned);
		eventManager.AddListener<EventDeath>(OnEventDeath);
		eventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
	}

	void OnEventPlayerSpawned(LocalEventPlayerSpawned e)
	{
		if (PhotonHelper.LocalPlayer.playerId != e.playerId)
		{
			return;
		}
		
		enabled = false;
	}
	
	void OnEventDeath(EventDeath e)
	{
		if (PhotonHelper.LocalPlayer.playerId != e.playerId)
		{
			return;
		}
		
		enabled = true;
	}
	
	void OnEventPlayerAction(EventPlayerAction e)
	{
		if (PhotonHelper.LocalPlayer.playerId != e.playerId)
		{
			return;
		}
		
		if (e.actionId == EventPlayerAction.ActionTypes.Binoculars)
		{
			// Toggles rather than sets, so each binoculars action reverses the previous state.
			enabled = !enabled;
		}
	}
	
	void OnGUI()
	{
		GUI.color = new Color(1f,1f,1f,strength);
		// A high depth places this texture behind GUI drawn with lower depth values.
		GUI.depth = 255;
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), gradientTexture);
		GUI.color = Color.white;
	}
}
