/*
 * Draws the bottom-right chat line for the local player: a help hint, the text field while typing,
 * a spam-delay countdown, or the names of other players who are typing. OnGUI first runs
 * UpdateStartStopChat, which opens chat on the Chat or TeamChat key. On Enter it either closes an
 * empty field, turns on the spam delay, or emits an EventChatMessage and closes. Other players'
 * typing state arrives through the EventChatTyping and EventPlayerLeft listeners registered in
 * Start, which keep typingPlayersList keyed by player id. Other components read the static
 * isTyping flag through IsTyping.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiChat : MonoBehaviour
{
	private const float TIME_BETWEEN_HELP_MESSAGE = 150.0f;
	/// <summary>
	/// Seconds that must pass after a sent message before the next one is accepted; for example, a
	/// message sent at Time.time 10.0 blocks Enter until after 12.0.
	/// </summary>
	private const float SPAM_DELAY = 2.0f;
	
	private const int MAX_CHAT_LENGTH = 75;
	
	public GUISkin guiSkin;
	public Texture2D iconTyping;
	
	private GUIStyle chatTextStyle;
	private GUIStyle chatTextShadowStyle;
	
	/// <summary>
	/// Players shown as typing, keyed by player id so a repeated start event does not add them
	/// twice; entries leave on a stop event or when the player leaves.
	/// </summary>
	private Dictionary<int, NetworkPlayer> typingPlayersList = new Dictionary<int, NetworkPlayer>();
	
	private static bool isTyping = false; // This should realistically only be true for the local network player

	private string curMessage = string.Empty;
	
	private bool showHelp = true;
	private bool showSpamProtection = false;
	private float lastChatSentTime = 0.0f;
	private bool isTeamChat = false;
	
	// We want to ignore any input this frame
	private bool ignoreInput = false;
	// We also dont want to ignore input more than once a frame, for this we keep track of the last frame that we updated input for
	private int lastUpdateFrame = 0;
	
	/// <summary>
	/// Static, so other components can check whether the local chat field is open without holding a
	/// reference.
	/// </summary>
	public static bool IsTyping()
	{
		return isTyping;
	}
	
    void Start()
    {
		chatTextStyle = guiSkin.FindStyle("chattext");
		// The shadow style is a copy of the chat style drawn in black and shifted one pixel right
		// and down; ShadowText draws it first so the real text sits on top.
		chatTextShadowStyle = new GUIStyle(chatTextStyle);
		chatTextShadowStyle.normal.textColor = Color.black;
		chatTextShadowStyle.contentOffset = new Vector2(1,1);
		
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventChatTyping>(OnEventChatTyping);
		eventManager.AddListener<EventPlayerLeft>(OnEventPlayerLeft);
		
		// The ENTER hint is only correct when Chat is bound to Return, so for any other binding
		// the hint is never shown.
		if (CustomInput.GetKeyForAction(CustomInput.Action.Chat) != KeyCode.Return)
		{
			showHelp = false;
		}
    }

	private void OnEventChatTyping(EventChatTyping e)
	{
		NetworkPlayer player = PhotonHelper.GetPlayer(e.playerId);
		if (player == null)
		{
			return;
		}
		
		// Global typing is always listed; team typing is listed only when the sender's team id
		// equals the local player's, so players on other teams never see a team-only indicator.
		if (e.isTyping)
		{
			bool showPlayerMessage = !e.isTeamChat;
			if (e.isTeamChat)
			{
				NetworkPlayer networkPlayer = PhotonHelper.GetPlayer(e.playerId);
				if (networkPlayer.teamId == PhotonHelper.LocalPlayer.teamId)
				{
					showPlayerMessage = true;
				}
			}
			
			if (showPlayerMessage && !typingPlayersList.ContainsKey(player.playerId))
			{
				typingPlayersList.Add(player.playerId, player);
			}
		}
		else if (!e.isTyping && typingPlayersList.ContainsKey(player.playerId))
		{
			typingPlayersList.Remove(player.playerId);
		}
	}
	
	private void OnEventPlayerLeft(EventPlayerLeft e)
	{
		if (typingPlayersList.ContainsKey(e.playerId))
		{
			typingPlayersList.Remove(e.playerId);
		}
	}
	
	void OnGUI()
	{
		if (!PhotonHelper.HasLocalPlayer)
		{
			return;
		}
		
		UpdateStartStopChat();
		
		// Skips all drawing in a frame where chat was just opened or a message was just handled,
		// so the key that caused it does not also reach the text field.
		if (ignoreInput)
		{
			return;
		}
		
		GUI.skin = guiSkin;
		
		// Bottom-right strip: the right half of the screen less a 5 px margin, 20 px tall, 25 px
		// above the bottom; on a 1920x1080 screen that is x 960, y 1055, width 955.
		Rect r = new Rect(Screen.width - (Screen.width / 2), Screen.height - 25, Screen.width / 2 - 5, 20);
		
		// Spectators (team id -1) never get the hint.
		if (!isTyping && showHelp && PhotonHelper.LocalPlayer.teamId != -1)
		{
			ShadowText(r, "Press ENTER to chat", TextAnchor.UpperRight);
		}
		
		if (isTyping)
		{
			Rect inputRect = r;
			inputRect.height = 25;
			inputRect.y -= 5;
			
			// Naming the field and focusing it on every pass keeps keyboard input in the chat box
			// while it is open.
			GUI.SetNextControlName("ChatMessageField");
			curMessage = GUI.TextField(inputRect, curMessage);
			GUI.FocusControl("ChatMessageField");
			
			// Input beyond MAX_CHAT_LENGTH is cut off right after the field returns, so the text
			// never grows past 75 characters.
			if (curMessage.Length > MAX_CHAT_LENGTH)
			{
				curMessage = curMessage.Substring(0, MAX_CHAT_LENGTH);
			}
			
			if (isTeamChat)
			{
				inputRect.x += 200;
				inputRect.y += 5;
				
				GUI.color = new Color(0, 0, 0, 0.3f);
				GUI.Label(inputRect, isTeamChat ? "TEAM CHAT" : "GLOBAL CHAT");
				GUI.color = Color.white;
			}
		}
		
		// Status lines stack upward: the strip moves up 5 px, then one more row height, so the
		// countdown or typing list sits above the input field.
		r.y -= 5;
		if (showSpamProtection)
		{
			r.y -= r.height;
			Rect spamRect = r;
			// Remaining wait: if the last message was sent at 10.0 and it is now 11.2, then 10.0 +
			// 2.0 - 11.2 shows 0.8.
			ShadowText(spamRect, "Please wait: " + (lastChatSentTime + SPAM_DELAY - Time.time).ToString("0.0"), TextAnchor.UpperRight);
		}
		else
		{
			string typingPlayers = GetImplodedTypingPlayerList();
			if (typingPlayers != string.Empty)
			{
				Vector2 size = chatTextStyle.CalcSize(new GUIContent(typingPlayers));
				r.y -= r.height;
				// The icon sits left of the right-aligned names: right edge minus the text width,
				// a 10 px gap and the icon width.
				GUI.DrawTexture(new Rect(r.x + r.width - size.x - 10 - iconTyping.width, r.y, iconTyping.width, iconTyping.height), iconTyping);
				Rect typingRect = r;
				ShadowText(typingRect, typingPlayers, TextAnchor.UpperRight);
			}
		}		

	}
	
	/// <summary>
	/// Input is handled only when at least two frames have passed since lastUpdateFrame. After a
	/// toggle in frame 100, the rest of frame 100 and all of frame 101 skip this block and keep
	/// ignoreInput set, and handling resumes in frame 102.
	/// </summary>
	private void UpdateStartStopChat()
	{
		// Since callbacks that should be disabled when we are typing dont know that we are typing immediately then they might be executed once
		// in the same frame. To prevent this we want to ignore OnGUI events in UpdateStartStopChat the next update frame (next OnGUI frame).
		if (lastUpdateFrame + 1 < Time.frameCount)
		{
			ignoreInput = false;
			
			if (!isTyping)
			{
				if (CustomInput.GetKeyDown(CustomInput.Action.Chat))
				{
					showHelp = false;
					isTyping = true;
					isTeamChat = false;
					new EventChatTyping(PhotonHelper.LocalPlayer.playerId, isTyping, isTeamChat);
					ignoreInput = true;
				}
				else if (CustomInput.GetKeyDown(CustomInput.Action.TeamChat))
				{
					showHelp = false;
					isTyping = true;
					isTeamChat = true;
					new EventChatTyping(PhotonHelper.LocalPlayer.playerId, isTyping, isTeamChat);
					ignoreInput = true;
				}
			}
			else
			{
				// While typing, only a raw Enter KeyDown event is checked here, not the Chat
				// binding, so Enter always submits.
				if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)
				{
					// A blank or whitespace-only message just closes the field and announces that
					// typing stopped; nothing is sent.
					if (curMessage.Trim() == string.Empty)
					{
						isTyping = false;
						new EventChatTyping(PhotonHelper.LocalPlayer.playerId, isTyping, isTeamChat);
					}
					else if (lastChatSentTime + SPAM_DELAY > Time.time)
					{
						// Sending too soon keeps the field open with the text intact and turns on
						// the countdown.
						showSpamProtection = true;
					}
					else
					{
    					new EventChatMessage(PhotonHelper.LocalPlayer.playerId, curMessage, isTeamChat);
						curMessage = string.Empty;
						lastChatSentTime = Time.time;
						
						isTyping = false;
						new EventChatTyping(PhotonHelper.LocalPlayer.playerId, isTyping, isTeamChat);
					}
					
					// Whatever the outcome, the Enter is consumed and input is skipped until the
					// frame-count check passes again.
					ignoreInput = true;
					Event.current.Use();
				}
			}
			
			if (showSpamProtection)
			{
				// The countdown clears itself once the delay has passed, even if the player never
				// presses Enter again.
				if (lastChatSentTime + SPAM_DELAY < Time.time)
				{
					showSpamProtection = false;
				}
			}
			
			if (ignoreInput)
			{
				lastUpdateFrame = Time.frameCount;
			}
		}
	}
	
	private void ShadowText(Rect r, string text, TextAnchor textAnchor)
	{
		chatTextShadowStyle.alignment = textAnchor;
		chatTextStyle.alignment = textAnchor;
		
		GUI.Label(r, text, chatTextShadowStyle);
		GUI.Label(r, text, chatTextStyle);
	}
	
	/// <summary>
	/// For a team player this returns the live typingPlayersList; for a spectator it returns a new
	/// dictionary holding only typing spectators.
	/// </summary>
	private Dictionary<int, NetworkPlayer> GetFilteredTypingPlayerList()
	{
		// For the spectator we only want to show the typing icon if someone else in the the same watch group is typing
		if (PhotonHelper.LocalPlayer.teamId == -1) 
		{
			Dictionary<int, NetworkPlayer> spectatorTypingPlayersList = new Dictionary<int, NetworkPlayer>();
			foreach (KeyValuePair<int, NetworkPlayer> typingPlayerPair in typingPlayersList)
			{
				if (typingPlayerPair.Value.teamId == -1) 
				{
					spectatorTypingPlayersList.Add(typingPlayerPair.Key, typingPlayerPair.Value);
				}
			}
			
			return spectatorTypingPlayersList;
		}
		
		return typingPlayersList;
	}
	
	/// <summary>
	/// Joins the filtered typing players' nicknames with clan tags, separated by ", ". An empty
	/// result means nobody relevant is typing, and OnGUI then draws nothing.
	/// </summary>
	private string GetImplodedTypingPlayerList()
	{
		string imploded = string.Empty;
		
		Dictionary<int, NetworkPlayer> filteredList = GetFilteredTypingPlayerList();
		
		foreach (KeyValuePair<int, NetworkPlayer> typingPlayer in filteredList)
		{
			if (imploded != string.Empty)
			{
				imploded += ", ";
			}
		
			imploded += typingPlayer.Value.GetPlayerModel().GetNicknameWithClanTag();
		}

		return imploded;
	}
}
