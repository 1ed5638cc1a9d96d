/*
 * Weapon events for firing, reloading, switching and switch progress. They carry object references
 * such as the WeaponModel and the RaycastHit, and have no GetInfo or SetInfo. Each constructor
 * dispatches its event once its fields are set, so the dispatch happens inside construction.
 */
using UnityEngine;

public class LocalEventWeaponFire : LocalEvent
{
	public WeaponModel weaponModel;
	public Vector3 bulletOrigin;
	public Vector3 target;
	public RaycastHit hit;

	public LocalEventWeaponFire(int playerId, WeaponModel weaponModel, Vector3 bulletOrigin, Vector3 target, RaycastHit hit) : base(playerId) {
		this.weaponModel = weaponModel;
		this.bulletOrigin = bulletOrigin;
		this.target = target;
		this.hit = hit;

		DispatchThisEvent(this);
	}
}

public class LocalEventWeaponReload : LocalEvent
{
	public WeaponModel weaponModel;

	public LocalEventWeaponReload(int playerId, WeaponModel weaponModel) : base(playerId) {
		this.weaponModel = weaponModel;

		DispatchThisEvent(this);
	}
}

public class LocalEventWeaponSwitch : LocalEvent
{
	public WeaponModel weaponModel;
	public bool activate;

	public LocalEventWeaponSwitch(int playerId, WeaponModel weaponModel, bool activate) : base(playerId) {
		this.weaponModel = weaponModel;
		this.activate = activate;

		DispatchThisEvent(this);
	}
}

public class LocalEventWeaponSwitchStatus : LocalEvent
{
	/// <summary>
	/// Only two phases of a switch are reported: its Start and its End.
	/// </summary>
	public enum WeaponSwitchStatus
	{
		Start,
		End
	}

	public WeaponSwitchStatus status;

	public LocalEventWeaponSwitchStatus(int playerId, WeaponSwitchStatus status) : base(playerId) {
		this.status = status;

		DispatchThisEvent(this);
	}
}
