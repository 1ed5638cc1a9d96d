/*
 * Sets up the local player's profile window: it shows the registered or the unregistered group,
 * and for a registered player fills in the nickname, avatar and the clan choices. The avatar
 * texture is set again whenever an avatar-loaded event arrives for the local player.
 */
using UnityEngine;

public class ProfileWindow : MonoBehaviour {
	
	public GameObject isRegisteredGroup;
	public GameObject isNotRegisteredGroup;
	public UILabel nicknameLabel;
	public UITexture avatarTexture;
	public UIMultiOptionButton activeClan;

	PlayerModel _player;
	private void Start() {
		EventManagerFactory.GetEventManager().AddListener<LocalEventAvatarLoaded>(OnLocalEventAvatarLoaded);

		_player = PlayerModel.CreateLocalPlayer(transform);

		isRegisteredGroup.SetActiveRecursively(_player.GetIsRegistered());
		isNotRegisteredGroup.SetActiveRecursively(!_player.GetIsRegistered());
		
		if(_player.GetIsRegistered())
			SetupIsRegisteredControls();
		else
			SetupIsNotRegisteredControls();
	}
	
	private void OnLocalEventAvatarLoaded(LocalEventAvatarLoaded evnt)
	{
		// Events for other players are ignored, so only the local player's avatar is shown.
		if(evnt.playerId != PhotonHelper.LocalPlayerId)
			return;
		avatarTexture.material.mainTexture = _player.GetAvatarTexture();
	}
	
	private void SetupIsRegisteredControls(){
		nicknameLabel.text = _player.GetNickname();
		avatarTexture.material.mainTexture = _player.GetAvatarTexture();
		activeClan.options.Clear();
		// Slot zero is the empty choice, so clan options start at index 1, one past their place in
		// Globals.loadedClanInfo.
		activeClan.options.Add("- Empty -");
		foreach(ClanInfo clanInfo in Globals.loadedClanInfo)
		{
			activeClan.options.Add(clanInfo.title);
		}
	}
	
	private void SetupIsNotRegisteredControls(){
	}
}
