/*
 * Supplies the third-person view to the shared camera behaviour and follows the body's
 * CameraPivot/CurrentCameraPosition/CameraTarget point after each spawn. The spawn listener is
 * added only when the local player's join event arrives, on the event manager for that player's
 * id.
 */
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
	
	void OnEventPlayerJoined(EventPlayerJoined eventData)
	{
		if ( PhotonHelper.LocalPlayer == null  || eventData.playerId != PhotonHelper.LocalPlayer.playerId )
		{
			return;
		}

		EventManager localEvent = EventManagerFactory.GetEventManager(PhotonHelper.LocalPlayer.playerId);
		localEvent.AddListener<LocalEventPlayerSpawned>(AfterEventPlayerSpawned, true);
	}
	
	protected override string GetCameraViewName()
	{
		return PreferenceName;
	}

    protected void AfterEventPlayerSpawned(LocalEventPlayerSpawned eventData)
    {
        followTransform = PhotonHelper.LocalPlayer.physicalPlayer.Find("CameraPivot/CurrentCameraPosition/CameraTarget");
    }
}
