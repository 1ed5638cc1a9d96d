/*
 * Shows the local player's stamina, ammo and health as three progress-bar widgets. Start destroys
 * the HUD if it belongs to another player. Otherwise it creates three bars from the prefab at
 * vertical offsets 30, 70 and 110, and subscribes to local action and spawn events. Crouch events
 * and spawns swap the stamina icon, and while the HUD option is on, Update copies current values
 * into the bars each frame. OnDestroy removes the bar objects, which live apart from this one.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
	public Texture2D iconHealth;
	public Texture2D iconAmmo;
	public Texture2D iconStaminaStanding;
	public Texture2D iconStaminaCrouching;
	public GameObject progressBarPrefab;
	public Health health;
	public PlayerController playerController;

	/// <summary>
	/// Set by broadcast before Start, which compares it with the local player's id.
	/// </summary>
	protected int playerId = -1;

	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}

	private WeaponManager weaponManager;

	private GuiProgressBar staminaProgressBar;
	private GuiProgressBar ammoProgressBar;
	private GuiProgressBar healthProgressBar;

	private bool isCrouching;

	void Start()
	{
        if (playerId != PhotonHelper.LocalPlayerId)
        {
            Object.Destroy(gameObject);
            return;
        }

		// Taken from the local player. While it is null, Update does nothing.
		weaponManager = PhotonHelper.LocalPlayer.GetWeaponManager();
		
		GameObject go;
		
		go = Instantiate(progressBarPrefab) as GameObject;
		staminaProgressBar = go.GetComponent<GuiProgressBar>();
		staminaProgressBar.SetIcon(iconStaminaStanding);
		staminaProgressBar.SetOffset(0, 30);
		
		go = Instantiate(progressBarPrefab) as GameObject;
		ammoProgressBar = go.GetComponent<GuiProgressBar>();
		ammoProgressBar.SetIcon(iconAmmo);
		ammoProgressBar.SetOffset(0, 70);
		
		go = Instantiate(progressBarPrefab) as GameObject;
		healthProgressBar = go.GetComponent<GuiProgressBar>();
		healthProgressBar.SetIcon(iconHealth);
		healthProgressBar.SetOffset(0, 110);
		
		EventManager eventManager = EventManagerFactory.GetLocalPlayerEventManager();
		eventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
		eventManager.AddListener<LocalEventPlayerSpawned>(OnLocalEventPlayerSpawned);
	}

	void OnEventPlayerAction(EventPlayerAction eventPlayerAction)
	{
		if(eventPlayerAction.actionId == EventPlayerAction.ActionTypes.Crouching)
		{
			isCrouching = eventPlayerAction.isKeyDown;
		}

		// Refreshes on every action event, not only crouch ones.
		RefreshStaminaIcon();
	}

	void OnLocalEventPlayerSpawned(LocalEventPlayerSpawned localEventPlayerSpawned)
	{
		// A spawn resets to the standing icon whatever the last crouch event was.
		isCrouching = false;

		RefreshStaminaIcon();
	}

	private void RefreshStaminaIcon()
	{
		staminaProgressBar.SetIcon(isCrouching ? iconStaminaCrouching : iconStaminaStanding);
	}
	
	void Update()
	{
		if(!GuiGameplayOptionsTab.GetShowHud()) return;

		if(weaponManager == null)
		{
			return;
		}
		
		staminaProgressBar.SetMessage(playerController.playerCurrentStamina.ToString("0"));
		// Divides by 100, so a value of 100 fills the bar.
		staminaProgressBar.SetNormalizedProgress(playerController.playerCurrentStamina / 100F);
		
		WeaponModel weapon = weaponManager.GetCurrentWeapon();
		
		string ammoText = string.Empty;
		float progress = 1F;
		
		// Melee shows no count and a full bar. Grenades show only the magazine count. Other
		// weapons show "magazine | reserve".
		if (weapon.weaponType == WeaponModel.WeaponType.Melee)
		{
			ammoText = "-- | --";
		}
		else if (weapon.weaponType == WeaponModel.WeaponType.Nade)
		{
			ammoText = weapon.GetMagazineAmmoRemaining().ToString();
			// Multiplying by 1F forces float division. For example, 3 of 8 gives 0.375 rather than
			// 0.
			progress = weapon.GetMagazineAmmoRemaining() * 1F / weapon.GetMagazineAmmoCapacity();
		}
		else
		{
			ammoText = weapon.GetMagazineAmmoRemaining() + " | " + weapon.GetReserveAmmoRemaining().ToString();
			progress = weapon.GetMagazineAmmoRemaining() * 1F / weapon.GetMagazineAmmoCapacity();
		}

		ammoProgressBar.SetMessage(ammoText);		
		ammoProgressBar.SetNormalizedProgress(progress);

		// Warns when all ammo left fits in one magazine, e.g. 5 + 20 against a capacity of 30.
		// Melee weapons also go through this check.
		if (weapon.GetMagazineAmmoRemaining() + weapon.GetReserveAmmoRemaining() <= weapon.GetMagazineAmmoCapacity())
		{
			ammoProgressBar.SetShowWarning(true);
		}
		else
		{
			ammoProgressBar.SetShowWarning(false);
		}

		healthProgressBar.SetMessage(health.GetHealth().ToString("0"));
		healthProgressBar.SetNormalizedProgress(health.GetHealth() / 100F);
	}
	
	void OnDestroy()
	{
		// Each check covers both the component and its object, since either may be gone. The bars
		// are also null if Start returned early.
		if (staminaProgressBar && staminaProgressBar.gameObject)
		{
			Object.Destroy(staminaProgressBar.gameObject);
		}
		
		if (ammoProgressBar && ammoProgressBar.gameObject)
		{
			Object.Destroy(ammoProgressBar.gameObject);
		}
		
		if (healthProgressBar && healthProgressBar.gameObject)
		{
			Object.Destroy(healthProgressBar.gameObject);
		}
	}
}
