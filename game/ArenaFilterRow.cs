/*
 * Reacts to its checkbox toggling by updating its visuals; when selected, it stores its arena as
 * the shared current one and asks the room manager to filter.
 */
using UnityEngine;

public class ArenaFilterRow : MonoBehaviour {

	public ArenaModel arenaModel;
	public ServerRoomManager serverRoomManager;
	public UISlicedSprite notActiveSprite;
	public TweenColor tweenColor;

	void OnActivate(bool isActive) {
		this.notActiveSprite.enabled = !isActive;
		this.tweenColor.Play(isActive);
		if (isActive) {
			ArenaFilter.currentArenaModel = this.arenaModel;
			if (this.serverRoomManager) {
				serverRoomManager.SendMessage("Filter");
			}
		}
	}
}
