using UnityEngine;

public class ThirdPersonCamera : BaseCamera
{
	public static readonly string PreferenceName = "ThirdPerson";

    protected override void Start()
    {
		EventManager e = EventManagerFactory.GetEventManager();
		e.AddListener<EventPlayerJoined>(OnEventPlayerJoined);

        base.Start();
    }
	
	/// <summary>
	/// Subscribes to spawns only once the local player has joined, because the per-player event
	/// manager is keyed by its view id.
	/// </summary>
	void OnEventPlayerJoined(EventPlayerJoined eventData)
	{
		if ( PhotonHelper.localPlayer == null  || eventData.playerId != PhotonHelper.localPlayer.photonViewId )
		{
			return;
		}

		EventManager localEvent = EventManagerFactory.GetEventManager(PhotonHelper.localPlayer.photonViewId);
		localEvent.AddListener<LocalEventPlayerSpawned>(AfterEventPlayerSpawned, true);
	}
	
	protected override string GetCameraViewName()
	{
		return PreferenceName;
	}

    protected void AfterEventPlayerSpawned(LocalEventPlayerSpawned eventData)
    {
        // The target sits under the camera pivot, so it follows the pivot's current camera
        // position.
        followTransform = PhotonHelper.localPlayer.graphics.Find("CameraPivot/CurrentCameraPosition/CameraTarget");
    }
}
