/*
 * Shows one chat line at the bottom right: an optional status prefix, the coloured sender name and
 * the message text. Start fades the line in, builds the prefix from the dead and team flags, waits
 * timeToLive seconds and fades it out. Each newer message calls IncreaseChatMessageOffset, which
 * slides this line up 20 pixels and destroys it once pushed past 480. Text sizes are measured on
 * the first OnGUI call and reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiChatMessage : MonoBehaviour
{	
	public GUISkin guiSkin;
	public string playerName;
	public string message;
	/// <summary>
	/// Seconds the line stays faded in before fade-out starts; the creator sets it before Start
	/// runs.
	/// </summary>
	public float timeToLive;
	public bool isFromDeadPlayer = false;
	public bool isTeamChat = false;
	
	/// <summary>
	/// textOffset is the animated vertical shift, and nextTextOffset is the target it eases toward;
	/// the hashtable keys name these fields, so renaming one means updating its key too.
	/// </summary>
	float textOffset = 0;
	float nextTextOffset = 0;
	float textAlpha = 0;
	
	string prefix = string.Empty;
	
	bool initialized = false;
	Vector2 prefixSize;
	Vector2 playerNameSize;
	Vector2 messageSize;
	/// <summary>
	/// Indexes GuiChatMessages.chatColors for the name colour, and -1 selects gray.
	/// </summary>
	public int teamId = 0;
	
	public IEnumerator Start()
	{
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("textAlpha", 1f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		if (isFromDeadPlayer)
		{
			prefix = "*DEAD";
		}
		
		if (isTeamChat)
		{
			prefix += "*TEAM";
		}
		
		// A dead player's team message gives "*DEAD*TEAM*", while a dead player's normal message
		// gives "*DEAD*".
		if (prefix != string.Empty)
		{
			prefix += "*";
		}
		
		// After fading out, the object remains until enough newer lines push it past the offset
		// limit.
		yield return new WaitForSeconds(timeToLive);
			
		aniMateHashtable.Clear();
		aniMateHashtable.Add("textAlpha", 0f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
	}
	
	public void IncreaseChatMessageOffset()
	{
		nextTextOffset += 20f;
		
		// At 20 pixels per message, the 25th later message takes the offset to 500 and removes
		// this line.
		if (nextTextOffset > 480f)
		{
			// last one
			Destroy(gameObject);
		}
		else
		{
			Hashtable aniMateHashtable = new Hashtable();
			aniMateHashtable.Add("textOffset", nextTextOffset);
			aniMateHashtable.Add("easing", typeof(QuadraticEasing));
			aniMateHashtable.Add("direction", EasingType.Out);
			Ani.Mate.To(this, 0.5f, aniMateHashtable);
		}
	}
	
	void OnGUI()
	{
		GUI.skin = guiSkin;
		
		// Sizes are measured once, after the skin is set, because CalcSize depends on the skin's
		// label style.
		if (!initialized)
		{
			prefixSize = GUI.skin.label.CalcSize(new GUIContent(prefix));
			playerNameSize = GUI.skin.label.CalcSize(new GUIContent(playerName + ":"));
			messageSize = GUI.skin.label.CalcSize(new GUIContent(message));
			
			initialized = true;
		}
		
		if (isTeamChat == true)
		{
			SetNameColor();
			
			// The highlight starts left of the combined prefix, name and message widths plus gaps,
			// and stretches to the right edge.
			Rect highlightRect = new Rect(Screen.width - messageSize.x - 10f - 5f - playerNameSize.x - 5f - prefixSize.x - 5f, Screen.height - 80, 0f, 20);
			
			highlightRect.width = Screen.width - highlightRect.x;
			highlightRect.y -= textOffset;
			
			GUI.Box(highlightRect, string.Empty, "hilight");
			
			GUI.color = Color.white;
		}
		
		if (prefix != string.Empty)
		{
			Rect prefixRect = new Rect(Screen.width - messageSize.x - 5f - 5f - playerNameSize.x - 5f - prefixSize.x - 5f, Screen.height - 80, prefixSize.x, 20f);
			prefixRect.y -= textOffset;
			
			SetPrefixColor();
			UnityGUIHelper.ShadowLabel(prefixRect, prefix);
			
			GUI.color = Color.white;
		}
		
		// The pieces are laid out right to left: the message ends 5 pixels from the edge, the name
		// ends 5 pixels before the message, and the prefix ends 10 pixels before the name.
		Rect playerNameRect = new Rect(Screen.width - messageSize.x - 2f - 3f - 5f - playerNameSize.x, Screen.height - 80, playerNameSize.x, 20f);
		playerNameRect.y -= textOffset;
		
		SetNameColor();
		UnityGUIHelper.ShadowLabel(playerNameRect, playerName + ":");
		
		GUI.color = Color.white;
		
		Rect messageRect = new Rect(Screen.width - messageSize.x - 5f, Screen.height - 80, messageSize.x, 20f);
		messageRect.y -= textOffset;
		
		SetMessageColor();
		UnityGUIHelper.ShadowLabel(messageRect, message);
		
		GUI.color = Color.white;
	}
	
	void SetPrefixColor()
	{
		Color color = Color.white;
		
		// While chat input or the console is open, alpha stays at 1, so faded lines reappear fully
		// opaque.
		if (!GuiChat.IsTyping() && !Console.IsEnabled())
		{
			color.a = this.textAlpha;
		}
		
		GUI.color = color;
	}
	
	void SetNameColor()
	{
		Color color;
		if (teamId == -1)
		{
			color = Color.gray;
		}
		else
		{
			color = GuiChatMessages.chatColors[teamId];
		}
		
		if (!GuiChat.IsTyping() && !Console.IsEnabled())
		{
			color.a = this.textAlpha;
		}
		
		GUI.color = color;
	}
	
	void SetMessageColor()
	{
		Color color = Color.white;
		
		if (!GuiChat.IsTyping() && !Console.IsEnabled())
		{
			color.a = this.textAlpha;
		}
		
		GUI.color = color;
	}
}
