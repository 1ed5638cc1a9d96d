/*
 * Turns each LocalEventRoundStatMessage into a child GuiRoundStatMessage that carries the player's
 * nickname, team and a 15-second time to live. The message text is split at its first colon into a
 * prefix and a format string that receives the stat value.
 */
using UnityEngine;
using System.Collections;

public class GuiRoundStats : MonoBehaviour {
	private const float MAX_TIME_TO_LIVE = 15;
	
	public GUISkin guiSkin;
	
	// Use this for initialization
	void Start () {
		EventManagerFactory.GetEventManager().AddListener<LocalEventRoundStatMessage>(OnLocalEventRoundStatMessage);
	}
	
	private IEnumerator DummyMessage() {
		while(true) {
			new LocalEventRoundStatMessage(PhotonHelper.LocalPlayerId, "test:someone is fun " + "".ToString().PadRight(Random.Range(0, 50), 'A'), PhotonHelper.LocalPlayerId, 1);
			yield return new WaitForSeconds(2);
		}
	}

	private void OnLocalEventRoundStatMessage(LocalEventRoundStatMessage e) {
		// Messages about players missing from the player list are dropped, because the player's
		// model and team are needed below.
		if (!PhotonHelper.GetPlayers().ContainsKey(e.playerA)) {
			return;
		}

		var player = PhotonHelper.GetPlayer(e.playerA);
		// The broadcast goes out before the new child is created, so the new message does not
		// receive it.
		BroadcastMessage("IncreaseChatMessageOffset", SendMessageOptions.DontRequireReceiver);
		var go = new GameObject("RoundStatMessage");
		go.transform.parent = transform;
		var chatObject = go.AddComponent<GuiRoundStatMessage>();
		chatObject.guiSkin = guiSkin;
		// Splits at the first colon only, so later colons stay in the format part.
		var split = e.message.Split(":".ToCharArray(), 2);
		chatObject.prefix = split[0] + ":";
		chatObject.playerName = player.GetPlayerModel().GetNicknameWithClanTag();
		// Format argument 0 is null and argument 1 is the stat, so "{1}" in the text becomes the
		// stat value. For example, stat 3 turns "{1} kills" into "3 kills".
		chatObject.message = string.Format(split[1], null, e.stat.ToString());
		chatObject.timeToLive = MAX_TIME_TO_LIVE;
		chatObject.teamId = player.teamId;
    }
}
