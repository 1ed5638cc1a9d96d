/*
 * Draws the weapon shop for the local player: a primary row, a secondary row and a tactical row of
 * weapon cards, each tied to a slot index, plus a show/hide button. Each card lets the player buy
 * a locked weapon, select an owned one for its slot, or open GuiCustomize for it. The static
 * ToggleVisible coordinates this window with GuiCustomize and the pause window, and IsVisible
 * counts either window as open. inActiveBuyZone is read here to gate buying and selecting; nothing
 * in this class sets it.
 */
using UnityEngine;

public class GuiShop : MonoBehaviour
{
	public GUISkin guiSkin;
	
	public Texture2D weaponMP5;
	public Texture2D weaponM4A1;
	public Texture2D weaponM1014;
	public Texture2D weaponM110;
	public Texture2D weaponM249;
	public Texture2D weaponMP7;
	public Texture2D weaponNade;
	public Texture2D weaponM9A1;
	
	public Texture2D customizeIcon;
	
	private WeaponManager weaponManager;
	private CashManager cashManager;
	
	private static GuiShop instance;

	public static bool inActiveBuyZone = false;
	
	public GuiCustomize guiCustomize;
	
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Managers are fetched on each enable, so they follow the current local player.
	/// </summary>
	private void OnEnable()
	{
		weaponManager = PhotonHelper.LocalPlayer.GetWeaponManager();
		cashManager = PhotonHelper.LocalPlayer.GetCashManager();
	}
	
	private void OnGUI()
    {
        GUI.skin = guiSkin;
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 235, 800, 470));
	    GUILayout.BeginHorizontal();
		
		GUILayout.Box("PRIMARY", GUILayout.Width(120));
		DrawWeapon(WeaponModel.WeaponType.MP5, weaponMP5, (int)PlayerConstants.eWeaponSlot.RIFLE);
		DrawWeapon(WeaponModel.WeaponType.M4A1, weaponM4A1, (int)PlayerConstants.eWeaponSlot.RIFLE);
		DrawWeapon(WeaponModel.WeaponType.Sniper, weaponM110, (int)PlayerConstants.eWeaponSlot.RIFLE);
		DrawWeapon(WeaponModel.WeaponType.Shotgun, weaponM1014, (int)PlayerConstants.eWeaponSlot.RIFLE);
		DrawWeapon(WeaponModel.WeaponType.Machinegun, weaponM249, (int)PlayerConstants.eWeaponSlot.RIFLE);

		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Box("SECONDARY", GUILayout.Width(120));
		DrawWeapon(WeaponModel.WeaponType.M9A1, weaponM9A1, (int)PlayerConstants.eWeaponSlot.PISTOL);
		DrawWeapon(WeaponModel.WeaponType.MP7, weaponMP7, (int)PlayerConstants.eWeaponSlot.PISTOL);

		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Box("TACTICAL", GUILayout.Width(120));
		DrawWeapon(WeaponModel.WeaponType.Nade, weaponNade, (int)PlayerConstants.eWeaponSlot.PROJECTILE);

		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		Rect toggleRect = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 25 + 160, 300, 50);
		GUILayout.BeginArea(toggleRect);
	    GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal("box");
	
		if (GUILayout.Button("Press '" + CustomInput.GetKeyForAction(CustomInput.Action.Buy) + "' to Show/Hide"))
		{
			ToggleVisible();
		}
	
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
        GUILayout.EndArea();

    }
	
	private void DrawWeapon(WeaponModel.WeaponType weaponType, Texture2D weaponIcon, int slotIndex)
	{
		WeaponModel weaponModel = weaponManager.GetBaseWeapon(weaponType);
		WeaponModel slotWeaponModel = weaponManager.GetSlot(slotIndex);

		// A card counts as selected when the weapon in its slot has the same type.
		bool weaponSelected = weaponModel.weaponType == slotWeaponModel.weaponType;
		bool weaponUnlocked = weaponManager.IsWeaponTypeUnlocked(weaponType);
		int weaponCost = weaponModel.GetCost();
		bool hasEnoughMoney = weaponCost <= cashManager.GetCash();
		
		GUILayout.BeginVertical("box", GUILayout.Width(130));
		if (weaponSelected)
		{
			GUI.color = ColorHelper.yellow;
		}
		else if (weaponUnlocked)
		{
			GUI.color = Color.white;
		}
		else if (!hasEnoughMoney)
		{
			GUI.color = ColorHelper.gray;
		}
		
		GUILayout.Label(weaponIcon, GUILayout.Height(30));
		
		GUILayout.Label(weaponModel.GetWeaponName());
		GUI.color = Color.white;
		
		GUILayout.BeginHorizontal();
		
		
		if (weaponUnlocked)
		{
			// Selecting an owned weapon needs the buy zone and is disabled for the active one; it
			// sends a purchase event with cost 0.
			GUI.enabled = !weaponSelected && inActiveBuyZone;
			string textSelector = weaponSelected ? "ACTIVE" : "SELECT";
			if (GUILayout.Button(textSelector, GUILayout.Height(28)))
			{
				new EventPurchaseWeapon(PhotonHelper.LocalPlayerId, slotIndex, weaponModel.weaponType, 0);
			}
			
			GUI.enabled = true;
		}
		else
		{
			// Buying needs enough cash, the buy zone, and a match that is not over.
			GUI.enabled = hasEnoughMoney && inActiveBuyZone && (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.MatchOver);
			Color textColor;
			if (weaponUnlocked || hasEnoughMoney)
			{
				textColor = Color.white;
			}
			else
			{
				textColor = ColorHelper.gray;
			}
			GUI.color = textColor;
			if (GUILayout.Button("$" + weaponCost, GUILayout.Height(28)))
			{
				// The type is unlocked locally before the purchase event carries the cost.
				weaponManager.UnlockWeaponType(weaponType);
				new EventPurchaseWeapon(PhotonHelper.LocalPlayerId, slotIndex, weaponModel.weaponType, weaponCost);
			}
			
			GUI.color = Color.white;
			GUI.enabled = true;
		}
		
		// Customization is offered only for owned weapons.
		GUI.enabled = weaponUnlocked;
		if (GUILayout.Button(customizeIcon, GUILayout.Width(30)))
		{
			// Order matters: the shop is hidden first, then weaponType is set before GuiCustomize
			// is enabled, because its OnEnable reads weaponType.
			ToggleVisible();
			guiCustomize.weaponType = weaponModel.weaponType;
			GuiCustomize.ToggleVisible();
		}
		GUI.enabled = true;
		
		GUILayout.EndHorizontal();
		
		GUI.color = Color.white;
		GUILayout.EndVertical();		
	}

	public static void ToggleVisible()
	{
		// While customization is open, the toggle only closes it and leaves the shop hidden.
		if (GuiCustomize.IsVisible())
		{
			GuiCustomize.ToggleVisible();
			return;
		}
		
		// The shop never opens over the pause window, though it can still be closed.
		if (!instance.enabled && GuiPauseWindow.IsVisible())
		{
			return;
		}
		
		instance.enabled = !instance.enabled;

		if (instance.enabled && GuiCustomize.IsVisible())
		{
			GuiCustomize.ToggleVisible();
		}
		
		// Cursor lock and FreezeMouse are left alone while the pause window is showing.
		if (!GuiPauseWindow.IsVisible())
		{
			Screen.lockCursor = !instance.enabled;
			new EventGameplayOption("FreezeMouse", instance.enabled ? "true" : "false");
		}
	}
	
	/// <summary>
	/// True while either the shop or its customization window is open.
	/// </summary>
	public static bool IsVisible()
	{
		return instance.enabled || GuiCustomize.IsVisible();
	}
}
