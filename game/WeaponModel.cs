/*
 * Holds one weapon's type, name, numeric attributes, attachment flags and live ammo and accuracy
 * state. Attribute getters look up a key in the attributes dictionary and return a fixed default
 * when it is absent, truncating to int where the stat is whole. GetInfo and SetInfo pack and
 * unpack the networked subset (type, both ammo counts and an attachment bit mask) in a Hashtable
 * keyed by the bytes 0 to 3. Ammo counts pass through UnityHelper's MemorySetter and MemoryGetter,
 * so the private fields hold an encoded form and are read and written only through their
 * accessors. Static helpers classify attributes and give them display names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponModel : INetworkSerializable {

	#region INSPECTOR
	public string weaponName = string.Empty;
	#endregion


	


	#region WEAPON_TYPE
	/// <summary>
	/// Count sits last, so its value equals the number of entries before it.
	/// </summary>
	public enum WeaponType : byte {
		None,
		MP5,
		M4A1,
		Melee,
		Shotgun,
		Nade,
		Sniper,
		Machinegun,
		MP7,
		M9A1,
		Count,
	}
	public WeaponType weaponType = WeaponType.None;
	#endregion

	#region ATTRIBUTE
	/// <summary>
	/// Values are explicit from 0 to 23, so Count is 24.
	/// </summary>
	public enum AttributeType : byte {
		Cost = 0,
		DamageHead = 1,
		DamageBody = 2,
		DamageLimb = 3,
		Accuracy = 4,
		ZoomAccuracy = 5,
		Recoil = 6,
		ZoomRecoil = 7,
		FireRate = 8,
		MagazineAmmoCapacity = 9,
		ReserveAmmoCapacity = 10,
		ReloadTime = 11,
		RestockQuantity = 12,
		IsAutomatic = 13,
		DeactivateTime = 14,
		ActivateTime = 15,
		ProjectilesPerShot = 16,
		ZoomFov = 17,
		ExplosionRange = 18,
		ExplosionTimer = 19,
		ThrowPower = 20,
		ThrowDelay = 21,
		ScopeFov = 22,
		MovementSpeed = 23,
		Count,
	}
	public WeaponDictionary<AttributeType,float> attributes = new WeaponDictionary<AttributeType, float> ();

	/// <summary>
	/// Attributes listed here rank higher-is-better; any other, such as Cost or Recoil, makes
	/// HigherAttributeValueIsBetter return false.
	/// </summary>
	private static List<AttributeType> higherBetter = new List<AttributeType> (new[] {
		AttributeType.DamageHead,
		AttributeType.DamageBody,
		AttributeType.DamageLimb,
		AttributeType.Accuracy,
		AttributeType.ZoomAccuracy,
		AttributeType.FireRate,
		AttributeType.MagazineAmmoCapacity,
		AttributeType.ReserveAmmoCapacity,
		AttributeType.RestockQuantity,
		AttributeType.IsAutomatic,
		AttributeType.ProjectilesPerShot,
		AttributeType.ExplosionRange,
		AttributeType.ThrowPower,
		AttributeType.MovementSpeed,
	});

	/// <summary>
	/// Stays null until the first GetAttributeName call fills it.
	/// </summary>
	private static Dictionary<AttributeType, string> attributeNames = null;
	#endregion

	#region ATTACHMENTS
	/// <summary>
	/// Holds one flag per AttachmentModel.AttachmentType, indexed by the enum's numeric value;
	/// GetInfo and SetInfo carry it as a bit mask.
	/// </summary>
	public bool[] hasAttachment = new bool[(int)AttachmentModel.AttachmentType.Count];

	public bool HasSilencer() {
		// Returns true if any one of the three silencer variants is fitted.
		return hasAttachment[(byte)AttachmentModel.AttachmentType.Silencer] || hasAttachment[(byte)AttachmentModel.AttachmentType.SilencerMP7] || hasAttachment[(byte)AttachmentModel.AttachmentType.SilencerPistol];
	}
	#endregion

	#region RELOAD
	public bool isReloading = false;
	#endregion

	#region MAGAZINE_AMMO_REMAINING
	/// <summary>
	/// Holds the MemorySetter-encoded form of the magazine count, not the count itself.
	/// </summary>
	private int magazineAmmoRemaining = 0;
	#endregion

	#region RESERVE_AMMO_REMAINING
	private int reserveAmmoRemaining = 0;
	#endregion

	#region ACCURACY
	private float dynamicAccuracy = 0;
	#endregion

	#region MOVEMENT_SPEED
	private float movementSpeed = 0;
	#endregion

	/// <summary>
	/// Calls the accessors once each, every call in its own try with an empty catch, so any
	/// exception is dropped and the next call still runs. The setters reset dynamic accuracy and
	/// both ammo counts to 0. SetInfo(null) throws on its first lookup, before anything is
	/// assigned, so it changes nothing.
	/// </summary>
	public void init(){
		try {
			GetInfo ();
		} catch {
		}
		try {
			SetInfo (null);
		} catch {
		}
		try {
			DeepClone ();
		} catch {
		}
		try {
			GetCost ();
		} catch {
		}
		try {
			GetDamageHead ();
		} catch {
		}
		try {
			GetDamageBody ();
		} catch {
		}
		try {
			GetDamageLimb ();
		} catch {
		}
		try {
			GetAccuracy ();
		} catch {
		}
		try {
			GetZoomAccuracy ();
		} catch {
		}
		try {
			GetDynamicAccuracy ();
		} catch {
		}
		try {
			GetAccuracyCost (true);
		} catch {
		}
		try {
			SetDynamicAccuracy( 0);
		} catch {
		}
		try {
			GetCombinedAccuracy (true);
		} catch {
		}
		try {
			GetRecoil ();
		} catch {
		}
		try {
			GetZoomRecoil ();
		} catch {
		}
		try {
			GetFireRate ();
		} catch {
		}
		try {
			GetMagazineAmmoCapacity ();
		} catch {
		}
		try {
			GetReserveAmmoCapacity ();
		} catch {
		}
		try {
			GetReloadTime ();
		} catch {
		}
		try {
			GetRestockQuantity ();
		} catch {
		}
		try {
			GetIsAutomatic ();
		} catch {
		}
		try {
			GetActivateTime ();
		} catch {
		}
		try {
			GetDeactivateTime ();
		} catch {
		}
		try {
			GetProjectilesPerShot ();
		} catch {
		}
		try {
			GetExplosionRange ();
		} catch {
		}
		try {
			GetExplosionTimer ();
		} catch {
		}
		try {
			GetThrowPower ();
		} catch {
		}
		try {
			GetThrowDelay ();
		} catch {
		}
		try {
			GetMagazineAmmoRemaining ();
		} catch {
		}
		try {
			SetMagazineAmmoRemaining (0);
		} catch {
		}
		try {
			GetReserveAmmoRemaining ();
		} catch {
		}
		try {
			SetReserveAmmoRemaining (0);
		} catch {
		}
		try {
			GetZoomFov ();
		} catch {
		}
		try {
			GetScopeFov ();
		} catch {
		}
		try {
			GetMovementSpeed ();
		} catch {
		}
	}
	#region GENERIC
	public Hashtable GetInfo () {
		Hashtable h = new Hashtable ();
		// Key 0 holds the type and keys 1 and 2 the decoded magazine and reserve counts.
		h.Add ((byte)0,weaponType);
		h.Add ((byte)1, GetMagazineAmmoRemaining ());
		h.Add ((byte)2, GetReserveAmmoRemaining ());
		int attachments = 0;
		for (int i =0; i < hasAttachment.Length; i++){
			if (hasAttachment[i]){
				// Sets bit i when attachment i is fitted: flags at 0 and 3 give 1 | 8 = 9. The i &
				// 31 keeps the shift within 0 to 31, so an index of 32 or more would land on a
				// lower bit.
				attachments = attachments | (1 << (i & 31));
			}
		}
		h.Add((byte)3,attachments);
		return h;
	}
	public void SetInfo (Hashtable newInfo) {
		// Unboxing needs exact types: key 0 must hold a boxed WeaponType or byte, and keys 1 to 3
		// boxed ints, or an InvalidCastException follows.
		weaponType = (WeaponType)(byte)newInfo[(byte)0];
		SetMagazineAmmoRemaining ((int)newInfo [(byte)1]);
		SetReserveAmmoRemaining ((int)newInfo [(byte)2]);
		int attachments = (int)newInfo[(byte)3];
		for (int i =0; i < hasAttachment.Length; i++){
			// Reverses GetInfo's mask; C# masks an int shift count to five bits, so 1 << i matches
			// 1 << (i & 31).
			hasAttachment[i] = (attachments & (1 << (i))) !=0;
		}
	}
	
	/// <summary>
	/// Copies the encoded ammo fields directly, without a decode and re-encode. Attributes go into
	/// the clone's fresh, empty dictionary. Dynamic accuracy and isReloading are not copied and
	/// start at 0 and false.
	/// </summary>
	public WeaponModel DeepClone () {
		WeaponModel newClone = new WeaponModel ();
		newClone.weaponType = this.weaponType;
		newClone.weaponName = this.weaponName;
		newClone.magazineAmmoRemaining = this.magazineAmmoRemaining;
		newClone.reserveAmmoRemaining = this.reserveAmmoRemaining;
		for (int i = 0; i < this.hasAttachment.Length; i++) {
			newClone.hasAttachment [i] = this.hasAttachment [i];
		}
		foreach (KeyValuePair<AttributeType,float> kvp in this.attributes) {
			newClone.attributes.Add (kvp.Key, kvp.Value);
		}
		return newClone;
	}

	#endregion
	#region ATTRIBUTE_GETTERS
	public string GetWeaponName () {
		// The name is returned only when a Cost attribute exists; otherwise the result is an empty
		// string.
		if (!this.attributes.ContainsKey (AttributeType.Cost)) {
			return string.Empty;
		}
		return weaponName;
	}
	public int GetCost () {
		if (!this.attributes.ContainsKey (AttributeType.Cost)) {
			return 0;
		}
		// The cast truncates toward zero, so a stored 149.9 gives 149; the int getters below
		// behave the same way.
		return (int)this.attributes [AttributeType.Cost];
	}
	public int GetDamageHead() {
		if (!this.attributes.ContainsKey(AttributeType.DamageHead)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.DamageHead];
	}
	
	public int GetDamageBody() {
		if (!this.attributes.ContainsKey(AttributeType.DamageBody)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.DamageBody];
	}
	
	public int GetDamageLimb() {
		if (!this.attributes.ContainsKey(AttributeType.DamageLimb)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.DamageLimb];
	}
	
	public int GetAccuracy() {
		if (!this.attributes.ContainsKey(AttributeType.Accuracy)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.Accuracy];
	}
	
	public int GetZoomAccuracy() {
		if (!this.attributes.ContainsKey(AttributeType.ZoomAccuracy)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.ZoomAccuracy];
	}
	
	public float GetDynamicAccuracy() {
		return this.dynamicAccuracy;
	}

	/// <summary>
	/// Subtracts the weapon's accuracy from 100, with true selecting zoom accuracy. For example,
	/// Accuracy 70 with false gives 30, and a missing attribute gives 100.
	/// </summary>
	public float GetAccuracyCost(bool isAccuracy) {
		float maxAccuracy = 100;
		int weaponAccuracy;
		if (isAccuracy) {
			weaponAccuracy = GetZoomAccuracy();
		}
		else {
			weaponAccuracy = GetAccuracy ();
		}
		return maxAccuracy - weaponAccuracy;
	}
	
	public void SetDynamicAccuracy(float newValue) {
		this.dynamicAccuracy = newValue;
		// Only the upper bound is clamped: 130 becomes 100, while a negative value is kept as
		// given.
		if (this.dynamicAccuracy > 100) {
			this.dynamicAccuracy = 100;
		}
	}
	
	/// <summary>
	/// Computes the same value as GetAccuracyCost plus the dynamic accuracy: ZoomAccuracy 80 with
	/// dynamic 15 and true gives 100 − 80 + 15 = 35.
	/// </summary>
	public float GetCombinedAccuracy(bool isAccuracy) {
		float maxAccuracy = 100;
		int weaponAccuracy;
		if (isAccuracy) {
			weaponAccuracy = GetZoomAccuracy();
		}
		else {
			weaponAccuracy = GetAccuracy ();
		}
		return maxAccuracy - weaponAccuracy + this.GetDynamicAccuracy();
	}
	
	public float GetRecoil() {
		if (!this.attributes.ContainsKey(AttributeType.Recoil)) {
			return 0;
		}
		return this.attributes[AttributeType.Recoil];
	}
	
	public float GetZoomRecoil() {
		if (!this.attributes.ContainsKey(AttributeType.ZoomRecoil)) {
			return 0;
		}
		return this.attributes[AttributeType.ZoomRecoil];
	}
	
	public float GetFireRate() {
		if (!this.attributes.ContainsKey(AttributeType.FireRate)) {
			return 0;
		}
		return this.attributes[AttributeType.FireRate];
	}
	
	public int GetMagazineAmmoCapacity() {
		if (!this.attributes.ContainsKey(AttributeType.MagazineAmmoCapacity)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.MagazineAmmoCapacity];
	}
	
	public int GetReserveAmmoCapacity() {
		if (!this.attributes.ContainsKey(AttributeType.ReserveAmmoCapacity)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.ReserveAmmoCapacity];
	}
	
	public float GetReloadTime() {
		if (!this.attributes.ContainsKey(AttributeType.ReloadTime)) {
			return 0;
		}
		return this.attributes[AttributeType.ReloadTime];
	}
	
	public int GetRestockQuantity() {
		if (!this.attributes.ContainsKey(AttributeType.RestockQuantity)) {
			return 0;
		}
		return (int)this.attributes[AttributeType.RestockQuantity];
	}
	
	/// <summary>
	/// Returns true when the attribute is absent. Otherwise the value is truncated to int and
	/// compared with 1, so 1.7 gives true while 0 or 2 gives false.
	/// </summary>
	public bool GetIsAutomatic() {
		if (!this.attributes.ContainsKey(AttributeType.IsAutomatic)) {
			return true;
		}
		return (int)this.attributes[AttributeType.IsAutomatic] == 1;
	}
	
	public float GetActivateTime(){
		if (!this.attributes.ContainsKey(AttributeType.ActivateTime)) {
			return 0;
		}
		return this.attributes[AttributeType.ActivateTime];
	}

	public float GetDeactivateTime(){
		if (!this.attributes.ContainsKey(AttributeType.DeactivateTime)) {
			return 0;
		}
		return this.attributes[AttributeType.DeactivateTime];
	}


	/// <summary>
	/// Returns a default of 1 when absent, unlike the getters above that return 0.
	/// </summary>
	public int GetProjectilesPerShot(){
		if (!this.attributes.ContainsKey(AttributeType.ProjectilesPerShot)) {
			return 1;
		}
		return (int)this.attributes[AttributeType.ProjectilesPerShot];
	}
	
	/// <summary>
	/// This getter and the three throw and explosion getters after it also default to 1.
	/// </summary>
	public float GetExplosionRange() {
		if (!this.attributes.ContainsKey(AttributeType.ExplosionRange)) {
			return 1;
		}
		return this.attributes[AttributeType.ExplosionRange];
	}
	
	public float GetExplosionTimer() {
		if (!this.attributes.ContainsKey(AttributeType.ExplosionTimer)) {
			return 1;
		}
		return this.attributes[AttributeType.ExplosionTimer];
	}
	
	public float GetThrowPower() {
		if (!this.attributes.ContainsKey(AttributeType.ThrowPower)) {
			return 1;
		}
		return this.attributes[AttributeType.ThrowPower];
	}
	
	public float GetThrowDelay() {
		if (!this.attributes.ContainsKey(AttributeType.ThrowDelay)) {
			return 1;
		}
		return this.attributes[AttributeType.ThrowDelay];
	}

	public int GetMagazineAmmoRemaining () {
		// Decodes the stored field with UnityHelper.MemoryGetter, using the same two arguments
		// that SetMagazineAmmoRemaining passes to MemorySetter.
		return UnityHelper.MemoryGetter (this.magazineAmmoRemaining, 20, 11);
	}
	public void SetMagazineAmmoRemaining (int newValue) {
		this.magazineAmmoRemaining = UnityHelper.MemorySetter (newValue, 20, 11);
	}

	public int GetReserveAmmoRemaining () {
		// Uses the same decode as the magazine count, with its own argument pair shared with
		// SetReserveAmmoRemaining.
		return UnityHelper.MemoryGetter (this.reserveAmmoRemaining, 50, 51);
	}
	
	public void SetReserveAmmoRemaining (int newValue) {
		this.reserveAmmoRemaining = UnityHelper.MemorySetter (newValue, 50, 51);
	}
	
	/// <summary>
	/// When absent, ZoomFov defaults to 70, ScopeFov to 3 and MovementSpeed to 100.
	/// </summary>
	public float GetZoomFov() {
		if (!this.attributes.ContainsKey(AttributeType.ZoomFov)) {
			return 70;
		}
		return this.attributes[AttributeType.ZoomFov];
	}
	
	public float GetScopeFov() {
		if (!this.attributes.ContainsKey(AttributeType.ScopeFov)) {
			return 3;
		}
		return this.attributes[AttributeType.ScopeFov];
	}
	
	public float GetMovementSpeed() {
		if (!this.attributes.ContainsKey(AttributeType.MovementSpeed)) {
			return 100;
		}
		return this.attributes[AttributeType.MovementSpeed];
	}
	#endregion

	/// <summary>
	/// Builds a new list on each call, so a caller may change it freely. It starts from 11 base
	/// types, then applies the branch matching weaponType. Each branch tests a different type, so
	/// at most one applies.
	/// </summary>
	public List<AttachmentModel.AttachmentType> GetAllowedAttachmentTypes() {
		List<AttachmentModel.AttachmentType> allowedTypes = new List<AttachmentModel.AttachmentType> (new[] {
			AttachmentModel.AttachmentType.AmmoCounter,
			AttachmentModel.AttachmentType.ExplosiveAmmo,
			AttachmentModel.AttachmentType.ExtendedClip,
			AttachmentModel.AttachmentType.Flashlight,
			AttachmentModel.AttachmentType.IncendiaryAmmo,
			AttachmentModel.AttachmentType.Laser,
			AttachmentModel.AttachmentType.OpticACOG,
			AttachmentModel.AttachmentType.OpticCCO,
			AttachmentModel.AttachmentType.OpticCMOR,
			AttachmentModel.AttachmentType.ReducedRecoil,
			AttachmentModel.AttachmentType.Silencer
		});

		if (weaponType == WeaponType.Sniper) {
			allowedTypes.Add(AttachmentModel.AttachmentType.OpticSniper);
			// The silencer goes to the front of the list, which likely puts it first wherever the
			// list is shown in order.
			allowedTypes.Remove (AttachmentModel.AttachmentType.Silencer);
			allowedTypes.Insert (0, AttachmentModel.AttachmentType.Silencer);
		}

		// For the M4A1 the set stays the same and only the silencer moves to the front.
		if (weaponType == WeaponType.M4A1) {
			allowedTypes.Remove (AttachmentModel.AttachmentType.Silencer);
			allowedTypes.Insert (0, AttachmentModel.AttachmentType.Silencer);
		}

		// The M9A1 result is the base list without ExtendedClip and IncendiaryAmmo, with OpticCMOR
		// moved to the end and StandardAmmo appended.
		if (weaponType == WeaponType.M9A1) {
			allowedTypes.Remove(AttachmentModel.AttachmentType.ExtendedClip);
			// OpticCMOR is already in the base list; it is removed first so the list holds it once.
			allowedTypes.Remove (AttachmentModel.AttachmentType.OpticCMOR);
			allowedTypes.Add (AttachmentModel.AttachmentType.OpticCMOR);
			allowedTypes.Add (AttachmentModel.AttachmentType.StandardAmmo);
			allowedTypes.Remove (AttachmentModel.AttachmentType.IncendiaryAmmo);
		}

		if (weaponType == WeaponType.MP7) {
			// The MP7 keeps the regular Silencer and gains SilencerMP7 at the end.
			allowedTypes.Add (AttachmentModel.AttachmentType.SilencerMP7);
			allowedTypes.Remove (AttachmentModel.AttachmentType.IncendiaryAmmo);
		}

		if (weaponType == WeaponType.Nade) {
			// For a grenade the whole list is replaced by HighExplosive alone.
			allowedTypes.Clear();
			allowedTypes.Add (AttachmentModel.AttachmentType.HighExplosive);
		}

		return allowedTypes;
	}

	public List<AttachmentModel.AttachmentCategory> GetAllowedCategories() {
		List<AttachmentModel.AttachmentCategory> allowedCategories = new List<AttachmentModel.AttachmentCategory>();

		// A grenade gets only the Ammo category; any other weapon gets four categories in a fixed
		// order.
		if (weaponType == WeaponType.Nade) {
			allowedCategories.Add(AttachmentModel.AttachmentCategory.Ammo);
		}
		else {
			allowedCategories.Add(AttachmentModel.AttachmentCategory.Optics);
			allowedCategories.Add(AttachmentModel.AttachmentCategory.Mods);
			allowedCategories.Add(AttachmentModel.AttachmentCategory.Ammo);
			allowedCategories.Add(AttachmentModel.AttachmentCategory.Tactical);
		}

		return allowedCategories;
	}

	public static bool HigherAttributeValueIsBetter(AttributeType attributeType) {
		return higherBetter.Contains(attributeType);
	}

	public static string GetAttributeName (AttributeType attributeType) {
		// Fills the table on the first call, with 19 attributes named. For RestockQuantity,
		// IsAutomatic, DeactivateTime, ProjectilesPerShot, ScopeFov or Count, the indexer throws
		// KeyNotFoundException.
		if (attributeNames == null) {
			attributeNames = new Dictionary<AttributeType, string> ();
			attributeNames.Add (AttributeType.Accuracy, "Accuracy");
			attributeNames.Add (AttributeType.ActivateTime, "Activate Time");
			attributeNames.Add (AttributeType.Cost, "Cost");
			attributeNames.Add (AttributeType.DamageHead, "Damage - Head");
			attributeNames.Add (AttributeType.DamageBody, "Damage - Body");
			attributeNames.Add (AttributeType.DamageLimb, "Damage - Limbs");
			attributeNames.Add (AttributeType.ExplosionRange, "Explosion Range");
			attributeNames.Add (AttributeType.ExplosionTimer, "Explosion Timer");
			attributeNames.Add (AttributeType.FireRate, "Fire Rate");
			attributeNames.Add (AttributeType.MagazineAmmoCapacity, "Magazine Capacity");
			attributeNames.Add (AttributeType.MovementSpeed, "Movement Speed");
			attributeNames.Add (AttributeType.Recoil, "Recoil");
			attributeNames.Add (AttributeType.ReloadTime, "Reload Time");
			attributeNames.Add (AttributeType.ReserveAmmoCapacity, "Reserve Capacity");
			attributeNames.Add (AttributeType.ZoomFov, "Zoom Power");
			attributeNames.Add (AttributeType.ThrowDelay, "Throw Delay");
			attributeNames.Add (AttributeType.ThrowPower, "Throw Power");
			attributeNames.Add (AttributeType.ZoomAccuracy, "Accuracy Zoomed");
			attributeNames.Add (AttributeType.ZoomRecoil, "Recoil Zoomed");
		}
		return attributeNames[attributeType];
	}

}
