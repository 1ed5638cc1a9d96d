/*
 * On enable, sets this camera's field of view to the local player's current weapon's scope FOV,
 * and otherwise leaves it unchanged.
 */
using UnityEngine;

public class ScopeCamera : MonoBehaviour {

	void OnEnable () 
	{
		if ( PhotonHelper.LocalPlayer == null || !PhotonHelper.LocalPlayer.IsAlive )
		{
			return;
		}
		
		WeaponModel wm = PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon();
		camera.fov = wm.GetScopeFov();
	}
}
