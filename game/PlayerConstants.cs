using UnityEngine;

public static class PlayerConstants
{
	/// <summary>
	/// Weapon slots, as WeaponManager stores them and the Slot_0..Slot_4 actions select them.
	/// </summary>
	public enum eWeaponSlot
	{
		NOTHING = 0,
		KNIFE = 1,
		PISTOL = 2,
		RIFLE = 3,
		PROJECTILE = 4
	}
}
