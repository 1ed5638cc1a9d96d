/*
 * Listens for death events and spawns one GuiNotificationMessage child for each death, pushing
 * earlier notices down first. A team id outside 0 and 1 is logged and replaced by 0, because the
 * notice indexes a table of two colors.
 */
using UnityEngine;

public class GuiNotificationMessages : MonoBehaviour
{
	private const float MAX_TIME_TO_LIVE = 15.0f;
	
	public GUISkin guiSkin;
	public AudioClip newNotificationAudio;
	
	private void Start()
	{
		var e = EventManagerFactory.GetEventManager();
		e.AddListener<EventDeath>(OnEventDeath);
	}
	
	private void OnEventDeath(EventDeath e)
	{
		// Runs before the new child exists, so only earlier notices, each reached as a child, move
		// down, and the new one stays at the top.
		BroadcastMessage("IncreaseNotificationMessageOffset", SendMessageOptions.DontRequireReceiver);
		
		GameObject notificationMessageGO = new GameObject("NotificationMessage");
		notificationMessageGO.transform.parent = transform;
		GuiNotificationMessage notificationMessage = notificationMessageGO.AddComponent<GuiNotificationMessage>();
		notificationMessage.guiSkin = guiSkin;
		
		NetworkPlayer attackerPlayer = PhotonHelper.GetPlayer(e.attackerId);
		// An attacker who has left leaves its name empty; the victim's notice still shows. If the
		// victim is missing the notice keeps timeToLive 0, so it fades in and destroys itself
		// about half a second later.
		if (attackerPlayer != null) notificationMessage.attackerName = attackerPlayer.GetPlayerModel().GetNicknameWithClanTag();
		int attackerTeamId = attackerPlayer != null ? attackerPlayer.teamId : 0;
		
		if (attackerTeamId != 0 && attackerTeamId != 1)
		{
			Debug.Log("TeamId: " + attackerTeamId);
			attackerTeamId = 0;
		}
		
		notificationMessage.attackerTeamId = attackerTeamId;
		
		NetworkPlayer victimPlayer = PhotonHelper.GetPlayer(e.victimId);
		if (victimPlayer == null) return;
		notificationMessage.victimName = victimPlayer.GetPlayerModel().GetNicknameWithClanTag();		
		int victimTeamId = victimPlayer.teamId;
		
		if (victimTeamId != 0 && victimTeamId != 1)
		{
			Debug.Log("TeamId: " + victimTeamId);
			victimTeamId = 0;
		}
		
		notificationMessage.victimTeamId = victimTeamId;
		
		notificationMessage.damageType = e.damageType;
		
		// Only a notice with a found victim gets the full lifetime and the sound. The component's
		// Start runs after this method returns, so it sees every value set here.
		notificationMessage.timeToLive = MAX_TIME_TO_LIVE;
		AudioSource.PlayClipAtPoint(newNotificationAudio, Vector3.zero);
	}
}
