/*
 * Shows or hides one weapon model depending on whether it matches the player's current weapon.
 * Awake prepares an optional AttachmentManager on the same object. Start subscribes to weapon
 * switch, slot info and gameplay option events, and each of them calls UpdateVisibility again.
 * playerId starts at -1 and is read in Start, so SetPlayerId has to run before then.
 */
using UnityEngine;

public class WeaponModelThirdPerson :
MonoBehaviour
{
	public WeaponModel.WeaponType			weaponType;
	private AttachmentManager				am;

	protected int							playerId = -1;

	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	void Awake()
	{
		am = GetComponent<AttachmentManager>();
		if(am != null) {
			am.Initialize();
		}
	}
	
	void Start()
	{
		EventManager playerEvents = EventManagerFactory.GetEventManager(playerId);
		playerEvents.AddListener <LocalEventWeaponSwitch> (OnLocalEventWeaponSwitch);
		playerEvents.AddListener <EventSlotWeaponInfo> (this.AfterEventSlotWeaponInfo, true);
		
		EventManagerFactory.GetEventManager().AddListener <EventGameplayOption> (this.AfterEventGameplayOption, true);
		
		UpdateVisibility();
	}

	void UpdateVisibility()
	{
		// Ends the call early when this component or its object is already destroyed; any
		// exception thrown by the check is logged and also ends the call.
		try {
			if (this == null || this.gameObject == null) {
				return;
			}
		} catch (System.Exception ex) {
			Debug.LogError(ex);
			return;
		}

		bool enabled = false;
		
		WeaponModel weaponModel =
			PhotonHelper.GetPlayer(this.playerId).GetWeaponManager().GetCurrentWeapon();
		
		if(weaponModel.weaponType == this.weaponType)
		{
			// Other players' models are shown whenever the type matches, but the local player's
			// model only in the first person camera view.
			bool thirdPerson = (playerId != PhotonHelper.LocalPlayer.playerId);
			
			bool firstPerson = 
				(GuiGameplayOptionsTab.cameraView == FirstPersonCamera.PreferenceName);
				
			enabled = (thirdPerson || firstPerson);
		}

		this.gameObject.SetActive(enabled);
		
		if(enabled && am != null) {
			am.Refresh(weaponModel);
		}
	}

	private void AfterEventSlotWeaponInfo(EventSlotWeaponInfo e)
	{
		UpdateVisibility();
	}
	
	private void OnLocalEventWeaponSwitch(LocalEventWeaponSwitch e)
	{
		UpdateVisibility();
	}
	
	private void AfterEventGameplayOption(EventGameplayOption e)
	{
		// Other gameplay options do not change visibility.
		if (e.key == "CameraView") {
			UpdateVisibility();
		}
	}
}
