/*
 * Receives chat, join, leave, team and local server events and turns each into a new message
 * object parented under this one. Before adding a line, it broadcasts IncreaseChatMessageOffset to
 * its children, so existing lines move up and the oldest are dropped. It also owns the static team
 * colour table that message components read when drawing.
 */
using UnityEngine;

// manager of ChatMessage objects

public class GuiChatMessages : MonoBehaviour
{
	/// <summary>
	/// Seconds each new line stays visible before fading.
	/// </summary>
	private const float MAX_TIME_TO_LIVE = 15f;
	
    public GUISkin guiSkin;
	public AudioClip chatAudioClip;
	public AudioClip serverAudioClip;
	
	/// <summary>
	/// Sender of the previous chat line, used to quieten repeated messages from the same player.
	/// </summary>
	protected int lastChatPlayerId = 0;
	
	public static Color[] chatColors;
	

	void Start()
	{
		// Static and sized by GameLogicTeam.Team; message components read it when drawing, so this Start must
		// run before any message draws.
		chatColors = new Color[2];
		
		// Channels are given as 0-255 values divided by 255 to fit Unity's 0-1 colour range.
		chatColors[ (int)GameLogicTeam.Team.SWAT ] = new Color(109f/255f,167f/255f,203f/255f,1f);
		chatColors[ (int)GameLogicTeam.Team.Militia ] = new Color(167f/255f,203f/255f,109f/255f,1f);
		
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventChatMessage>(OnEventChatMessage);
		eventManager.AddListener<EventPlayerJoined>(OnEventPlayerJoined);
		eventManager.AddListener<EventPlayerLeft>(OnEventPlayerLeft);
		eventManager.AddListener<EventJoinTeam>(OnEventJoinTeam);
		
		// Server messages raised locally share the display path used for join and leave notices.
		eventManager.AddListener<LocalEventServerMessage>(OnLocalEventServerMessage);
	}
	
	void OnEventChatMessage(EventChatMessage e)
	{
		NetworkPlayer player = PhotonHelper.GetPlayer(e.playerId);
		if (player == null)
		{
			return;
		}
		
		// error check: dead cant talk to alive
		if (PhotonHelper.LocalPlayer.IsAlive && !player.IsAlive)
		{
			return;
		}
		
		// Team chat from another team is dropped. The previous check hides dead players' messages
		// from a living local player, while a dead local player sees both.
		if (e.isTeamChat && player.teamId != PhotonHelper.LocalPlayer.teamId)
		{
			return;
		}
		
		// increase text offset
		BroadcastMessage("IncreaseChatMessageOffset", SendMessageOptions.DontRequireReceiver);
		
		// new chat message
		GameObject chatGameObject = new GameObject("ChatMessage");
		// Parenting under this object is what lets later broadcasts reach this message.
		chatGameObject.transform.parent = this.transform;
		
		GuiChatMessage chatMessage = chatGameObject.AddComponent<GuiChatMessage>();
		chatMessage.guiSkin = this.guiSkin;

		NetworkPlayer localNetworkPlayer = PhotonHelper.GetPlayer(e.playerId);
		if (localNetworkPlayer != null)
		{
			chatMessage.playerName = localNetworkPlayer.GetPlayerModel().GetNicknameWithClanTag();
			chatMessage.message = e.message;
			chatMessage.teamId = localNetworkPlayer.teamId;
			chatMessage.isFromDeadPlayer = !localNetworkPlayer.IsAlive;
			chatMessage.isTeamChat = e.isTeamChat;
			chatMessage.timeToLive = MAX_TIME_TO_LIVE;
			
			float volume = 1f;
			// The first message from a new sender plays at full volume, and consecutive ones from
			// the same sender at a quarter: two lines in a row from player 5 play at 1, then 0.25.
			if (lastChatPlayerId != e.playerId)
			{
				lastChatPlayerId = e.playerId;
				volume = 1f;
			}
			else
			{
				volume = 0.25f;
			}
			
			AudioSource.PlayClipAtPoint(chatAudioClip, Vector3.zero, volume);
		}
	}
	
	void OnEventPlayerJoined(EventPlayerJoined e)
	{
		// if we're not in a team, dont display the message
		if (PhotonHelper.LocalPlayer == null || PhotonHelper.LocalPlayer.teamId == -1)
		{
			return;
		}
		
		// irc style
		ServerMessage(e.name + " has connected");
	}
	
	void OnEventJoinTeam(EventJoinTeam e)
	{
		NetworkPlayer player = PhotonHelper.GetPlayer(e.playerId);
		if (player == null)
		{
			return;
		}
		
		string teamName;
		// Any team id other than SWAT's is named Militia.
		if (e.teamId == (int)GameLogicTeam.Team.SWAT)
		{
			teamName = "SWAT";
		}
		else
		{
			teamName = "Militia";
		}
		
		ServerMessage(player.GetPlayerModel().GetNicknameWithClanTag() + " joined " + teamName);
	}
	
	void OnEventPlayerLeft(EventPlayerLeft e)
	{
		// irc style
		ServerMessage(e.name + " has left");
	}
	
	/// <summary>
	/// Like a chat line but with no sender: it shifts existing lines up, adds a GuiServerMessage
	/// child holding the text and plays the server sound at 0.75 volume.
	/// </summary>
	void ServerMessage(string message)
	{
		// increase text offset
		BroadcastMessage("IncreaseChatMessageOffset", SendMessageOptions.DontRequireReceiver);
		
		// new server message
		GameObject serverGameObject = new GameObject("ServerMessage");
		serverGameObject.transform.parent = this.transform;
		
		GuiServerMessage serverMessage = serverGameObject.AddComponent<GuiServerMessage>();
		serverMessage.guiSkin = this.guiSkin;
		serverMessage.message = message;
		serverMessage.timeToLive = MAX_TIME_TO_LIVE;
		
		AudioSource.PlayClipAtPoint(serverAudioClip, Vector3.zero, 0.75f);
	}
	
	void OnLocalEventServerMessage(LocalEventServerMessage e)
	{
		ServerMessage(e.message);
	}
}
