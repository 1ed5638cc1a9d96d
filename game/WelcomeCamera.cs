/*
 * Moves the camera to a scene object named "WelcomeCameraPosition" and then destroys that object.
 * The camera hides when the local player joins a team and shows again when a match ends. The
 * global manager reports joins, and only the local player's join subscribes to that player's own
 * team and match-over events.
 */
using UnityEngine;

/// <summary>
/// Welcome camera.
/// </summary>
public class WelcomeCamera : MonoBehaviour
{
	// Initialize 
	void Awake()
	{
		GameObject target = GameObject.Find ("WelcomeCameraPosition");
		
		transform.position = target.transform.position;
		transform.rotation = target.transform.rotation;
		
		// when camera finish initialize, delete.
		Destroy(target);
	}
	
	/// <summary>
	/// When camera finish initialize, add this GameEventListener.
	/// </summary>
	void Start()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventPlayerJoined>(this.OnEventPlayerJoined);
		eventManager.AddListener<EventMatchOver>(this.OnEventMatchOver);
	}
	
	private void OnEventPlayerJoined(EventPlayerJoined playerJoinedEvent)
	{
		// Ignores joins by other players and joins that come before the local player exists.
		if (PhotonHelper.LocalPlayer == null || playerJoinedEvent.playerId != PhotonHelper.LocalPlayer.playerId)
			return;
		
		EventManager eventManager = EventManagerFactory.GetEventManager(PhotonHelper.LocalPlayer.playerId);
		eventManager.AddListener<EventJoinTeam>(this.OnEventJoinTeam);
		eventManager.AddListener<EventMatchOver>(this.OnEventMatchOver);
	}
	
	// join team
	private void OnEventJoinTeam(EventJoinTeam joinTeamEvent)
	{
		gameObject.SetActiveRecursively(false);
	}
	
	// match over, show camera.
	private void OnEventMatchOver(EventMatchOver matchEvent)
	{
		gameObject.SetActiveRecursively(true);
	}
}
