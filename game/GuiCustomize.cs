/*
 * Shows the attachment customization window for one weapon type, chosen by setting weaponType
 * before the window is enabled. The component disables itself in Awake and is shown and hidden
 * only through the static ToggleVisible, which also handles cursor lock. Each enable reloads the
 * local player's managers, the weapon's default model, its allowed attachments and categories, and
 * the customized model. OnGUI lays out a left bar of base stats with the difference made by
 * current attachments, plus a grid of attachment cards for the selected category. Buying or
 * toggling an attachment emits events and then rereads the customized weapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiCustomize : MonoBehaviour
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
	
	/// <summary>
	/// Read in OnEnable; GuiShop assigns it before calling ToggleVisible, so a change only takes
	/// effect on the next enable.
	/// </summary>
	public WeaponModel.WeaponType weaponType = WeaponModel.WeaponType.MP5;
	
	private WeaponManager weaponManager;
	private CashManager cashManager;
	
	/// <summary>
	/// Set in Awake; the static methods use it and need this component to exist in the scene.
	/// </summary>
	private static GuiCustomize instance;
	
	/// <summary>
	/// Unmodified default model, the base for stat comparisons.
	/// </summary>
	private WeaponModel weaponModel;
	
	/// <summary>
	/// The same weapon with the local player's attachments applied, reread by RefreshCustomData.
	/// </summary>
	private WeaponModel customizedWeaponModel;
	
	private AttachmentModel.AttachmentCategory selectedAttachmentCategory;
	
	private List<AttachmentModel> allowedAttachments = new List<AttachmentModel>();
	private List<AttachmentModel.AttachmentCategory> allowedCategories = new List<AttachmentModel.AttachmentCategory>();
	
	private void Awake()
	{
		instance = this;
		// Starts hidden; disabling stops OnGUI until ToggleVisible enables the component, which
		// also runs OnEnable.
		enabled = false;
	}

	private void OnEnable()
	{
		weaponManager = PhotonHelper.LocalPlayer.GetWeaponManager();
		cashManager = PhotonHelper.LocalPlayer.GetCashManager();
		
		weaponModel = WeaponManager.GetDefaultWeapon(weaponType);
		
		List<AttachmentModel.AttachmentType> allowedAttachmentTypes = weaponModel.GetAllowedAttachmentTypes();
		allowedAttachments.Clear();
		foreach (AttachmentModel.AttachmentType attachmentType in allowedAttachmentTypes)
		{
			allowedAttachments.Add(AttachmentModel.GetAttachment(attachmentType));
		}
		
		allowedCategories = weaponModel.GetAllowedCategories();
		// The first allowed category is selected by default, so the weapon must allow at least one
		// category.
		selectedAttachmentCategory = allowedCategories[0];
		
		RefreshCustomData();
	}
	
	private void RefreshCustomData()
	{
		customizedWeaponModel = weaponManager.GetCustomizedWeapon(weaponType);
	}
	
	private void OnGUI()
    {
        GUI.skin = guiSkin;
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 235, 800, 470));
	    GUILayout.BeginHorizontal();
		
		LeftSideBar();
		
		CustomizationArea();
		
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
	
	private void CustomizationArea()
	{
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal("box");
		
		DrawCategoryButton(AttachmentModel.AttachmentCategory.Optics);
		DrawCategoryButton(AttachmentModel.AttachmentCategory.Tactical);
		DrawCategoryButton(AttachmentModel.AttachmentCategory.Mods);
		DrawCategoryButton(AttachmentModel.AttachmentCategory.Ammo);
		
		GUILayout.EndHorizontal();
		
		// Cards are laid out three per row: a row opens when groupCount is 0 and closes after the
		// third card. With four matching attachments, the first row closes after the third card,
		// and the fourth opens a second row, leaving groupCount at 1 for the check below to close.
		int groupCount = 0;
		foreach (AttachmentModel attachmentModel in allowedAttachments)
		{
			if (attachmentModel.Category != selectedAttachmentCategory) 
			{
				continue;
			}

			if (groupCount == 0)
			{
				GUILayout.BeginHorizontal();
			}

			DrawAttachment(attachmentModel);

			if (groupCount == 2)
			{
				GUILayout.EndHorizontal();
				groupCount = 0;
			}
			else
			{
				groupCount++;
			}
		}
		
		// Closes a partly filled last row; with no matching attachments, no row was opened.
		if (groupCount > 0)
		{
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical();
	}
	
	private void DrawCategoryButton(AttachmentModel.AttachmentCategory category)
	{
		// Categories the weapon does not allow get no button, and the others keep their fixed
		// order.
		if (!allowedCategories.Contains(category))
		{
			return;
		}

		if (category == selectedAttachmentCategory)
		{
			GUI.color = ColorHelper.yellow;
		}
		
		if (GUILayout.Button(category.ToString(), GUILayout.Width(120)))
		{
			selectedAttachmentCategory = category;
		}
		
		// Reset after each button so only the selected category is tinted yellow.
		GUI.color = Color.white;
	}
	
	private void LeftSideBar()
	{
		GUILayout.BeginVertical("box", GUILayout.Width(120));
		
		GUILayout.Space(4);
		if (GUILayout.Button("< GO BACK"))
		{
			// Hides this window and then reopens the shop; while this window is still visible,
			// GuiShop.ToggleVisible only closes it, so the order matters.
			ToggleVisible();
			GuiShop.ToggleVisible();
		}
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(GetIconForWeaponType(weaponType), GUILayout.Height(30));
		GUILayout.Label(weaponModel.GetWeaponName());
		GUILayout.EndHorizontal();
		GUILayout.Space(10);
		
		DrawSideStat(WeaponModel.AttributeType.DamageHead);
		DrawSideStat(WeaponModel.AttributeType.DamageBody);
		DrawSideStat(WeaponModel.AttributeType.DamageLimb);
		DrawSideStat(WeaponModel.AttributeType.ExplosionRange);
		GUILayout.Space(5);
		
		DrawSideStat(WeaponModel.AttributeType.Accuracy);
		DrawSideStat(WeaponModel.AttributeType.ZoomAccuracy);
		GUILayout.Space(5);
		
		DrawSideStat(WeaponModel.AttributeType.Recoil);
		DrawSideStat(WeaponModel.AttributeType.ZoomRecoil);
		GUILayout.Space(5);
		
		DrawSideStat(WeaponModel.AttributeType.FireRate);
		DrawSideStat(WeaponModel.AttributeType.MagazineAmmoCapacity);
		DrawSideStat(WeaponModel.AttributeType.ReserveAmmoCapacity);
		DrawSideStat(WeaponModel.AttributeType.ReloadTime);
		GUILayout.Space(5);
		
		DrawSideStat(WeaponModel.AttributeType.ZoomFov);
		GUILayout.Space(5);
		
		DrawSideStat(WeaponModel.AttributeType.MovementSpeed);
		GUILayout.EndVertical();
	}
	
	private void DrawSideStat(WeaponModel.AttributeType attributeType)
	{
		// Attributes the weapon lacks get no row, so each weapon shows only its own stats.
		if (!weaponModel.attributes.ContainsKey(attributeType))
		{
			return;
		}
		
		float baseValue = weaponModel.attributes[attributeType];
		// Difference made by attachments; for example, base 30 and customized 33 gives +3.0. This
		// assumes the customized model has every attribute the base has.
		float modValue = customizedWeaponModel.attributes[attributeType] - baseValue;

		DrawStatLabel(attributeType, baseValue, modValue);
	}
	
	private void DrawStatLabel(WeaponModel.AttributeType attributeType, float baseValue, float modValue)
	{
		string label = WeaponModel.GetAttributeName(attributeType);
		GUILayout.BeginHorizontal();
		
		// A zero base value prints only the name; DrawAttachment passes zero to list bare
		// modifiers.
		if (baseValue != 0)
		{
			GUILayout.Label(string.Format("{0}: {1}", label, baseValue), "smallfont");
		}
		else
		{
			GUILayout.Label(string.Format("{0}: ", label), "smallfont");
		}
		
		if (modValue != 0)
		{
			// Yellow marks an improvement and gray a worsening, judged per attribute: a +1.0 on an
			// attribute where lower is better is gray.
			bool higherAttributeValueIsBetter = WeaponModel.HigherAttributeValueIsBetter(attributeType);
			
			// If higher value is better and we made the value higher we get a positive ('+') value
			if ((higherAttributeValueIsBetter && modValue > 0) || (!higherAttributeValueIsBetter && modValue < 0))
			{
				GUI.color = ColorHelper.yellow;
			}
			else
			{
				GUI.color = ColorHelper.gray;
			}
			
			// Positive values get an explicit '+'; negative ones carry their own minus sign from
			// formatting, so -2 prints -2.0.
			GUILayout.Label(string.Format("{0}{1}", modValue > 0 ? "+" : string.Empty, modValue.ToString("0.0")), "smallfont");
			GUI.color = Color.white;

			GUILayout.FlexibleSpace();
		}
		
		GUILayout.EndHorizontal();

	}
	
	private void DrawAttachment(AttachmentModel attachmentModel)
	{
		string attachmentName = attachmentModel.name;
		int attachmentCost = attachmentModel.Cost;
		
		bool attachmentUnlocked = weaponManager.IsAttachmentUnlocked(weaponModel.weaponType, attachmentModel.Type);
		bool attachmentAttached = weaponManager.IsAttachmentAttached(weaponModel.weaponType, attachmentModel.Type);
		bool hasEnoughMoney = attachmentCost <= cashManager.GetCash();
		
		GUILayout.BeginVertical("box", GUILayout.Width(150), GUILayout.Height(120));
		
		// Card title color: yellow when attached, white when owned, gray when locked and
		// unaffordable; a locked but affordable card keeps the current color.
		if (attachmentAttached)
		{
			GUI.color = ColorHelper.yellow;
		}
		else if (attachmentUnlocked)
		{
			GUI.color = Color.white;
		}
		else if (!hasEnoughMoney)
		{
			GUI.color = ColorHelper.gray;
		}
		
		GUILayout.Label(attachmentName);
		GUI.color = Color.white;
		
		// Changes are looked up for this weapon type; changes no larger than 0.05 either way are
		// hidden.
		foreach (KeyValuePair<WeaponModel.AttributeType, float> attributeChange in attachmentModel.attributeChanges[weaponModel.weaponType])
		{
			WeaponModel.AttributeType attributeType = attributeChange.Key;
			float modValue = attributeChange.Value;
			
			if (Mathf.Abs(attributeChange.Value) <= 0.05f)
			{
				continue;
			}

			DrawStatLabel(attributeType, 0, modValue);
		}
		
		GUILayout.FlexibleSpace();
		
		if (!attachmentUnlocked)
		{
			// Buying needs enough cash and is blocked once the match is over; the button is still
			// drawn, just disabled.
			GUI.enabled = hasEnoughMoney && (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.MatchOver);
			if (GUILayout.Button("$" + attachmentCost))
			{
				// A purchase is followed by a toggle event so a newly bought attachment is
				// attached at once, and then the customized model is reread.
				new EventPurchaseAttachment(PhotonHelper.LocalPlayerId, weaponType, attachmentModel.Type, attachmentModel.Cost);
				new EventToggleAttachment(PhotonHelper.LocalPlayerId, weaponType, attachmentModel.Type);
				RefreshCustomData();
			}
			
			GUI.enabled = true;
		}
		else
		{
			string toggleButtonText = attachmentAttached ? "Detach" : "Attach";
			if (GUILayout.Button(toggleButtonText))
			{
				new EventToggleAttachment(PhotonHelper.LocalPlayerId, weaponType, attachmentModel.Type);
				RefreshCustomData();
			}
		}
		
		GUI.color = Color.white;
		
		GUILayout.EndVertical();
		
	}
	
	/// <summary>
	/// Flips visibility. Unless the pause window is showing, the cursor is locked exactly when the
	/// window is hidden, and FreezeMouse is set to match visibility.
	/// </summary>
	public static void ToggleVisible()
	{
		instance.enabled = !instance.enabled;

		if (!GuiPauseWindow.IsVisible())
		{
			Screen.lockCursor = !instance.enabled;
			new EventGameplayOption("FreezeMouse", instance.enabled ? "true" : "false");
		}
	}
	
	public static bool IsVisible()
	{
		return instance.enabled;
	}
	
	/// <summary>
	/// Maps a weapon type to its inspector texture; any other type returns null.
	/// </summary>
	private Texture2D GetIconForWeaponType(WeaponModel.WeaponType weaponType)
	{
		switch (weaponType)
		{
			case WeaponModel.WeaponType.MP5: return weaponMP5;
			case WeaponModel.WeaponType.M4A1: return weaponM4A1;
			case WeaponModel.WeaponType.Sniper: return weaponM110;
			case WeaponModel.WeaponType.Shotgun: return weaponM1014;
			case WeaponModel.WeaponType.Machinegun: return weaponM249;
			case WeaponModel.WeaponType.MP7: return weaponMP7;
			case WeaponModel.WeaponType.Nade: return weaponNade;
			case WeaponModel.WeaponType.M9A1: return weaponM9A1;
		}
		
		return null;
	}
	
	
}
