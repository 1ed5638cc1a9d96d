using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-player weapon state: ten slots, unlocked weapon types and attachments, and slot switching;
/// the base weapon table is static and shared by all players.
/// </summary>
public class WeaponManager : MonoBehaviour {
	private int							playerId = 0;
	
	private int							currentSlot = 0;
	/// <summary>
	/// -1 means no switch is in progress; it is compared against requested slots to drop repeated
	/// requests.
	/// </summary>
	private int							changingToSlot = -1;
	
	private static bool					loadingProperties = false;

	private bool						resetMatch;
	
	private PlayerAttachments				playerAttachments;
	private WeaponModel[] 					weaponSlots = new WeaponModel[10];
	private List<WeaponModel.WeaponType>	unlockedWeaponTypes = new List<WeaponModel.WeaponType>();

	private static Dictionary<WeaponModel.WeaponType, WeaponModel> weapons = null;

	/* ------------------------------------------------ */
	/* ***** INITIALIZATION & PLAYER RESETTING   ***** */

	//For weapon initialization
	public void Init(int actorNr) {
		this.playerId = actorNr;
		
		EventManager playerEvents = EventManagerFactory.GetEventManager(this.playerId);
		playerEvents.AddListener <EventPlayerAction> (this.OnEventPlayerAction);
		playerEvents.AddListener <EventSlotWeaponInfo> (this.OnEventSlotWeaponInfo);
		
		playerEvents.AddListener <EventPurchaseWeapon> (this.OnEventPurchaseWeapon);
		playerEvents.AddListener <EventPurchaseAttachment> (this.OnEventPurchaseAttachment);
		playerEvents.AddListener <EventToggleAttachment> (this.OnEventToggleAttachment);
		
		playerEvents.AddListener <EventDeath> (this.OnEventDeath);
		
		EventManagerFactory.GetEventManager().AddListener <EventPlayerJoined> (this.OnEventPlayerJoined);
		EventManagerFactory.GetEventManager().AddListener <EventMatchOver> (this.OnEventMatchOver);
		EventManagerFactory.GetEventManager().AddListener <EventRoundStart> (this.OnEventRoundStart);
		
		// Must exist before ResetUnlockedWeapons, which resets it, and before the slots are
		// filled, which apply its attachments.
		playerAttachments = new PlayerAttachments();
		
		this.ResetUnlockedWeapons();
		this.ResetWeaponSlots();
	}

	/// <summary>
	/// Each slot is filled through an EventSlotWeaponInfo, so the array only changes if that event
	/// reaches OnEventSlotWeaponInfo.
	/// </summary>
	public void ResetWeaponSlots() {
		//The weapon slots are always cleared when a new match begins.
		this.ClearWeaponSlots();

		this.PutWeaponInSlot((int)PlayerConstants.eWeaponSlot.NOTHING, 	WeaponModel.WeaponType.None);
		this.PutWeaponInSlot((int)PlayerConstants.eWeaponSlot.KNIFE, 	WeaponModel.WeaponType.Melee);
		
		this.PutWeaponInSlot((int)PlayerConstants.eWeaponSlot.PISTOL, 	WeaponModel.WeaponType.M9A1);
		this.PutWeaponInSlot((int)PlayerConstants.eWeaponSlot.RIFLE, 	WeaponModel.WeaponType.MP5);
		
		this.PutWeaponInSlot((int)PlayerConstants.eWeaponSlot.PROJECTILE, 	WeaponModel.WeaponType.None);
		
		//CurrentSlot is the slot in which the player starts off with. Set it to RIFLE to have the player start off with the Rifle.
		this.currentSlot = (int)PlayerConstants.eWeaponSlot.RIFLE;
	}

	/// <summary>
	/// The result is a straight list lookup; the list holds no duplicates because UnlockWeaponType
	/// checks first.
	/// </summary>
	public bool IsWeaponTypeUnlocked(WeaponModel.WeaponType weaponType) {
		return this.unlockedWeaponTypes.Contains(weaponType);
	}
	
	public void UnlockWeaponType(WeaponModel.WeaponType weaponType) {
		if(!this.unlockedWeaponTypes.Contains(weaponType)) {
			this.unlockedWeaponTypes.Add(weaponType);	
		}
	}
	
	//Called on init and when a match is over.
	private void ResetUnlockedWeapons() {
		this.unlockedWeaponTypes.Clear();
		this.unlockedWeaponTypes.Add(WeaponModel.WeaponType.M9A1);

		this.unlockedWeaponTypes.Add(WeaponModel.WeaponType.MP5);

		this.playerAttachments.Reset();
	}

	public bool IsAttachmentUnlocked(WeaponModel.WeaponType weaponType, AttachmentModel.AttachmentType attachmentType) {
		return playerAttachments.IsAttachmentUnlocked(weaponType, attachmentType);
	}
	
	public bool IsAttachmentAttached(WeaponModel.WeaponType weaponType, AttachmentModel.AttachmentType attachmentType) {
		return playerAttachments.IsAttachmentAttached(weaponType, attachmentType);
	}
	
	/* ------------------------------------------------ */
	/* ***** EVENT HANDLING                      ***** */

	private void OnEventPlayerAction(EventPlayerAction e)
	{
		// Stays -1 for any action that is not a slot key, which the checks below treat as no
		// switch.
		int slotIndex = -1;
		
		switch(e.actionId) {
			case EventPlayerAction.ActionTypes.Slot_0 : slotIndex = (byte)PlayerConstants.eWeaponSlot.NOTHING; break;
			case EventPlayerAction.ActionTypes.Slot_1 : slotIndex = (byte)PlayerConstants.eWeaponSlot.KNIFE; break;
			case EventPlayerAction.ActionTypes.Slot_2 : slotIndex = (byte)PlayerConstants.eWeaponSlot.PISTOL; break;
			case EventPlayerAction.ActionTypes.Slot_3 : slotIndex = (byte)PlayerConstants.eWeaponSlot.RIFLE; break;
			case EventPlayerAction.ActionTypes.Slot_4 : slotIndex = (byte)PlayerConstants.eWeaponSlot.PROJECTILE; break;
			case EventPlayerAction.ActionTypes.Slot_5 : slotIndex = 5; break;
		}
		
		bool didSwitch = true;
		
		//(slotIndex == -1) means that the action was not a slot action
		if(slotIndex == -1) {
			didSwitch = false;
		
		//(slotIndex == this.currentSlot) means that the player is already in this slot
		} else if (slotIndex == currentSlot) {
			didSwitch = false;
		
		//(this.changingToSlot == slotIndex means that the player is already changing into that slot
		} else if (this.changingToSlot == slotIndex) {
			didSwitch = false;
		
		//There may be no models configured in the actual slots
		} else if (GetWeaponFromSlot(slotIndex) == null) {
			didSwitch = false;
		
		//There might just be a "slot is unused" situation going on
		} else if((byte)GetWeaponFromSlot(slotIndex).weaponType == (byte)WeaponModel.WeaponType.None) {
			didSwitch = false;
			
		//The local player does not switch to the projectile slot while it has no ammo left in its magazine.
		} else if (e.playerId == PhotonHelper.LocalPlayer.playerId && slotIndex == (int)PlayerConstants.eWeaponSlot.PROJECTILE && GetWeaponFromSlot(slotIndex).GetMagazineAmmoRemaining() == 0) {
			didSwitch = false;
		}

		if(didSwitch) {
			this.SwitchWeapon(slotIndex);
		}
	}
	
	//After a player joins the game, sends the weapon info of the local player's avatar to the newly joined player
	//AKA, lets the newly joined see players already in the match
	private void OnEventPlayerJoined(EventPlayerJoined e) {
		// Only the manager that belongs to the local player answers, so every joining player gets
		// one reply per client.
		if(playerId != PhotonHelper.LocalPlayer.playerId) {
			return;
		}
		
		if(e.playerId == PhotonHelper.LocalPlayer.playerId) {
			return;
		}
		
		// Only the pistol and rifle slots are sent to the newcomer.
		new EventSlotWeaponInfo(PhotonHelper.LocalPlayer.playerId, (int)PlayerConstants.eWeaponSlot.PISTOL, this.GetSlot((int)PlayerConstants.eWeaponSlot.PISTOL) );
		new EventSlotWeaponInfo(PhotonHelper.LocalPlayer.playerId, (int)PlayerConstants.eWeaponSlot.RIFLE, this.GetSlot((int)PlayerConstants.eWeaponSlot.RIFLE) );
		
		//Have the player switch to the appropriate weapon model
		if(this.currentSlot == (int)PlayerConstants.eWeaponSlot.KNIFE) {
			new EventPlayerAction(PhotonHelper.LocalPlayer.playerId, EventPlayerAction.ActionTypes.Slot_1, true);
		} else if(this.currentSlot == (int)PlayerConstants.eWeaponSlot.PISTOL) {
			new EventPlayerAction(PhotonHelper.LocalPlayer.playerId, EventPlayerAction.ActionTypes.Slot_2, true);
		} else if(this.currentSlot == (int)PlayerConstants.eWeaponSlot.RIFLE) {
			new EventPlayerAction(PhotonHelper.LocalPlayer.playerId, EventPlayerAction.ActionTypes.Slot_3, true);
		}
	}

	//Puts a weapon in a slot within the Player Avatar
	private void OnEventSlotWeaponInfo(EventSlotWeaponInfo e) 
	{
		// Replaces whatever was in the slot; slotIndex must be within 0 to 9.
		weaponSlots[e.slotIndex] = e.weaponModel;
		
		playerAttachments.SetWeaponAttachments(e.weaponModel);
	}
	
	//Called right after a buy has been completed
	private void OnEventPurchaseWeapon(EventPurchaseWeapon e) 
	{
		PutWeaponInSlot(e.slotIndex, e.weaponType);
		
		if(e.slotIndex == this.currentSlot) {
			this.SwitchWeapon(this.currentSlot);
		}
	}
	
	private void OnEventPurchaseAttachment(EventPurchaseAttachment e)
	{
		playerAttachments.UnlockAttachment(e.weaponType, e.attachmentType);
	}
	
	private void OnEventToggleAttachment(EventToggleAttachment e)
	{
		playerAttachments.ToggleAttachment(e.weaponType, e.attachmentType);
	
		//Re-issue the weapon in the slot that holds the toggled weapon type so the attachments are applied
		for(int i=0; i<=3; i++) {
			WeaponModel weaponModel = GetSlot(i);
			
			if(weaponModel.weaponType == e.weaponType) {
				
				//The final 0 is the cost
				new EventPurchaseWeapon(e.playerId, i, e.weaponType, 0);
				break;
			}
		}
	}
	
	//At the moment does nothing
	private void OnEventDeath(EventDeath e) 
	{
	}
	
	//Used to update weapons when the player enters a new match
	//This is how unlocked weapons are reset
	private void OnEventMatchOver(EventMatchOver e) 
	{
		// resetMatch is set here and never read or cleared in this class.
		resetMatch = true;
		this.ResetUnlockedWeapons();
		this.ResetWeaponSlots();
	}
	
	//Called when a new round begins
	private void OnEventRoundStart(EventRoundStart e) 
	{
		this.RefillAmmo();
	}
	
	/* ------------------------------------------------ */
	/* ***** LOCAL GETTERS                       ***** */

	//Retrieves the weapon model of the respective slotIndex
	public WeaponModel GetSlot(int slotIndex) 
	{
		return weaponSlots[slotIndex];
	}
	
	//Gets the weapon in the player's current slot.
	public WeaponModel GetCurrentWeapon() 
	{
		return weaponSlots[currentSlot];
	}
	
	//Returns the WeaponModel AS IS from the weapons dictionary used to lookup weapon types
	//Doesn't add attachments or anything
	public WeaponModel GetBaseWeapon(WeaponModel.WeaponType weaponType) 
	{
		// Returns the shared instance; changing it changes the base stats for every player.
		return weapons[weaponType];
	}
	
	//Returns a copy of the WeaponModel with the player's attachments applied to it
	public WeaponModel GetCustomizedWeapon(WeaponModel.WeaponType weaponType)
	{
		WeaponModel weaponModel = GetDefaultWeapon(weaponType);
		
		playerAttachments.SetupWeaponModel(weaponModel);
		
		return weaponModel;
	}
	
	//Returns a copy of the base WeaponModel for the given weapon type
	public static WeaponModel GetDefaultWeapon (WeaponModel.WeaponType weaponType)
	{
		// Throws KeyNotFoundException if LoadProperties has not loaded this type.
		return weapons[weaponType].DeepClone();
	}
	
	//Call right after a purchase weapon
	public void UnlockAttachment(WeaponModel.WeaponType weaponType, AttachmentModel.AttachmentType attachmentType) 
	{
		playerAttachments.UnlockAttachment(weaponType, attachmentType);
	}

	/* ------------------------------------------------ */
	/* ***** WEAPON MANAGEMENT - SINGLE WEAPON   ***** */

	//Sets the weapon model residing in a given slot
	protected void PutWeaponInSlot(int slotIndex, WeaponModel.WeaponType weaponType) 
	{
		//Cache the old weapon for switching ammo
		WeaponModel oldWeaponModel = GetWeaponFromSlot(slotIndex);
		WeaponModel weaponModel = GetCustomizedWeapon(weaponType);
		
		// Ammo is carried over only when the same type is re-issued, capped at the new capacities;
		// e.g. 25 left in a 20-round magazine becomes 20.
		if(oldWeaponModel!=null && oldWeaponModel.weaponType == weaponModel.weaponType) {
			weaponModel.SetMagazineAmmoRemaining(System.Math.Min(weaponModel.GetMagazineAmmoCapacity(), oldWeaponModel.GetMagazineAmmoRemaining()));
			weaponModel.SetReserveAmmoRemaining(System.Math.Min(weaponModel.GetReserveAmmoCapacity(), oldWeaponModel.GetReserveAmmoRemaining()));
		}
		
		new EventSlotWeaponInfo(this.playerId, slotIndex, weaponModel);
	}
	
	//Switches to the Nothing slot
	protected void PutAwayWeapon()
	{
		this.SwitchWeapon((int)PlayerConstants.eWeaponSlot.NOTHING);
	}
	
	//Switches the visible weapon model from the current slot to a different slot.
	protected void SwitchWeapon(int newSlot) 
	{
		// Set at once so that repeated presses for the same slot are ignored while the switch
		// runs.
		this.changingToSlot = newSlot;
		// Stopping by name works only because the coroutine was started by name; a new request
		// cancels the running one, whose End status is then never sent.
		StopCoroutine("SwitchWeaponCoroutine");
		new LocalEventWeaponSwitchStatus(this.playerId, LocalEventWeaponSwitchStatus.WeaponSwitchStatus.Start);
		StartCoroutine("SwitchWeaponCoroutine", newSlot);
	}
	
	//This Coroutine is used to add in a delay when switching weapons
	protected IEnumerator SwitchWeaponCoroutine(int newSlot)
	{
		// Remote players skip both waits, so their switch completes in the same frame.
		NetworkPlayer player = PhotonHelper.GetPlayer(this.playerId);
	
		//Deactivate old weapon
		//Only the local player waits for the deactivation, and not when leaving the NOTHING slot
		if (this.currentSlot != (int)PlayerConstants.eWeaponSlot.NOTHING) {
			new LocalEventWeaponSwitch(this.playerId, this.GetCurrentWeapon(), false);
			if (player == PhotonHelper.LocalPlayer) {
				yield return new WaitForSeconds(this.GetCurrentWeapon().GetDeactivateTime());
				yield return 0;
			}
		}

		//Switch
		this.currentSlot = newSlot;

		//Activate new weapon
		//Only the local player waits for the activation, and not when the NOTHING slot is chosen
		if (this.currentSlot != (int)PlayerConstants.eWeaponSlot.NOTHING) {
			new LocalEventWeaponSwitch(this.playerId, this.GetCurrentWeapon(), true);
			if (player == PhotonHelper.LocalPlayer)
				yield return new WaitForSeconds(this.GetCurrentWeapon().GetActivateTime());
		}
		
		//Finish
		this.changingToSlot = -1;
		new LocalEventWeaponSwitchStatus(this.playerId, LocalEventWeaponSwitchStatus.WeaponSwitchStatus.End);
	}

	/* ------------------------------------------------ */
	/* ***** WEAPON MANAGEMENT - WEAPON SLOTS    ***** */
	
	//Used to swap out weapon models
	protected WeaponModel GetWeaponFromSlot(int slotIndex) 
	{
		return weaponSlots[slotIndex];
	}
	
	//Empties every weapon slot
	protected void ClearWeaponSlots() 
	{
		for(int i = 0; i < weaponSlots.Length; i++) 
		{
			weaponSlots[i] = null;
		}
	}

	//Called when a new round starts, simple fill ammo function
	protected void RefillAmmo()
	{
		for(int i = 0; i < weaponSlots.Length; i++) {
			WeaponModel weaponModel = GetSlot(i);
			if(weaponModel != null) {
				weaponModel.SetMagazineAmmoRemaining(weaponModel.GetMagazineAmmoCapacity());
				weaponModel.SetReserveAmmoRemaining(weaponModel.GetReserveAmmoCapacity());
				weaponModel.isReloading = false;
			}
		}
	}

	/* ------------------------------------------------ */
	/* ***** STATIC PROPERTY MANAGEMENT          ***** */

	//Whether the weapon and attachment property files are still being loaded
	public static bool LoadingProperties() {
		return loadingProperties;
	}

	//Loads the weapon properties from a JSON string of the form
	//{ "Weapons" : [{ "WeaponType" : ..., "WeaponName" : ..., "Attributes" : { ... } }, ...] }
	public static void LoadProperties(string weaponsJson)
	{
		weapons = new Dictionary<WeaponModel.WeaponType, WeaponModel>();
		
		JSONObject weaponsArray = new JSONObject(weaponsJson);
		
		//Each entry of "Weapons" is registered as a WeaponModel
		foreach(JSONObject weaponProperties in weaponsArray["Weapons"])
		{
			//Load new weapon with base stats
			WeaponModel weaponModel = new WeaponModel();
			
			//Converts the weapon type string into its enum value
			WeaponModel.WeaponType weaponType = (WeaponModel.WeaponType)(byte)System.Enum.Parse(typeof(WeaponModel.WeaponType), weaponProperties["WeaponType"].str);			
			weaponModel.weaponType = weaponType;
			weaponModel.weaponName = weaponProperties["WeaponName"].str;
			weaponModel.attributes = new WeaponDictionary<WeaponModel.AttributeType, float>();
			
			//Only attribute keys that are known AttributeTypes are taken over
			foreach(string weaponAttributeKey in weaponProperties["Attributes"].keys) {
				// Unknown attribute keys are skipped so extra fields in the file do no harm.
				if(System.Enum.IsDefined(typeof(WeaponModel.AttributeType), weaponAttributeKey)) {
					WeaponModel.AttributeType attributeType = (WeaponModel.AttributeType)(byte)System.Enum.Parse(typeof(WeaponModel.AttributeType), weaponAttributeKey);
					weaponModel.attributes.Add(attributeType, weaponProperties["Attributes"][weaponAttributeKey].n);
				}
			}
			
			//Start with full ammo
			weaponModel.SetMagazineAmmoRemaining(weaponModel.GetMagazineAmmoCapacity());
			weaponModel.SetReserveAmmoRemaining(weaponModel.GetReserveAmmoCapacity());
			
			//Maps the WeaponType to its weaponModel
			weapons.Add(weaponModel.weaponType, weaponModel);
		}
	}
	
	/// <summary>
	/// Downloads weapons, then attachments; the flag stays true until both are done, including
	/// after a failure.
	/// </summary>
	public static IEnumerator LoadProperties() 
	{
		loadingProperties = true;
		weapons = new Dictionary<WeaponModel.WeaponType, WeaponModel>();
		
		//Download the weapon properties; on failure, show an error and go back to the main menu
		WWW weaponsDownload = new WWW(DomainHelper.MakeUrlUnique(WeaponManager.GetWeaponDownloadLocation()));
		yield return weaponsDownload;
		
		if (weaponsDownload.error == null) {
			string weaponsJson = weaponsDownload.text;
			WeaponManager.LoadProperties(weaponsJson);
			
		} else {
			GuiError.errorMessage = "Problem connecting with the game server.\nTry back in a few minutes.\n[W]";
			Debug.Log("WeaponManager 1");
			// Loading the menu does not stop the coroutine, so the attachments download is still
			// attempted.
			Application.LoadLevel("MainMenu_NGUI");
		}
		
		WWW attachmentsDownload = new WWW(DomainHelper.MakeUrlUnique(WeaponManager.GetAttachmentDownloadLocation()));
		yield return attachmentsDownload;
		
		if (attachmentsDownload.error == null) {
			string attachmentsJson = attachmentsDownload.text;
			AttachmentModel.LoadAttachmentProperties(attachmentsJson);
			
		} else {
			GuiError.errorMessage = "Problem connecting with the game server.\nTry back in a few minutes.\n[W]";
			Debug.Log("WeaponManager 2");
			Application.LoadLevel("MainMenu_NGUI");
		}
		
		loadingProperties = false;
	}
	
	//Location of the weapon properties, depending on whether we run in the editor or not
	private static string GetWeaponDownloadLocation() {
		
		// In the editor the files are read from the staging folder next to the project; in builds
		// they sit beside the data path.
		if (Application.isEditor) {
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/Weapons.json";
		} else {
			return Application.dataPath + "/Properties/Weapons.json";
		}
	}
	
	//Location of the attachment properties, depending on whether we run in the editor or not
	private static string GetAttachmentDownloadLocation() {
		
		if (Application.isEditor) {
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/Attachments.json";
		} else {
			return Application.dataPath + "/Properties/Attachments.json";
		}
	}
}
