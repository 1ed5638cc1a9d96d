/*
 * Supplies the first-person view to the shared camera behaviour. After each spawn it follows the
 * body's CameraPositions/FirstPerson point and sends the local player id to its children through
 * SetPlayerId. A CameraView option change sends that message again.
 */
using UnityEngine;

public class FirstPersonCamera : BaseCamera
{
	/// <summary>
	/// Compared against the CameraView option value to decide whether this view is shown.
	/// </summary>
	public static readonly string PreferenceName = "FirstPerson";

    protected override void Start()
    {
		EventManager localevent = EventManagerFactory.GetLocalPlayerEventManager();
        localevent.AddListener<LocalEventPlayerSpawned>(AfterEventPlayerSpawned, true);
		
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);
		
		base.Start();

	}
	
	protected override string GetCameraViewName()
	{
		return PreferenceName;
	}
	
	void OnEventGameplayOption(EventGameplayOption e)
	{
		if( e.key == "CameraView" && PhotonHelper.LocalPlayer != null )
		{
			BroadcastMessage("SetPlayerId", PhotonHelper.LocalPlayer.playerId, SendMessageOptions.DontRequireReceiver);
		}
	}

    protected void AfterEventPlayerSpawned(LocalEventPlayerSpawned e)
    {
        followTransform = PhotonHelper.LocalPlayer.physicalPlayer.Find("CameraPositions/FirstPerson");

        BroadcastMessage("SetPlayerId", e.playerId, SendMessageOptions.DontRequireReceiver);
    }
}
