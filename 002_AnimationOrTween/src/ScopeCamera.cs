using UnityEngine;

public class ScopeCamera : MonoBehaviour {

	void OnEnable () 
	{
		// FOV is set only while a local player exists and is alive, and is read once on each
		// enable.
		if ( PhotonHelper.ClientPlayer == null || !PhotonHelper.ClientPlayer.Alive )
		{
			return;
		}
		
		WeaponModel wm = PhotonHelper.ClientPlayer.GetWeaponManager().GetCurrentWeapon();
		camera.fov = wm.GetScopeFov();
	}
}
