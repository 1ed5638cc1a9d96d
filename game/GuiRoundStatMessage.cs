/*
 * Shows a round statistic line at the lower left: a yellow prefix, a team-coloured player name and
 * white message text, placed side by side using their measured widths. Start fades the line in,
 * holds it for timeToLive, fades it out over 0.5 seconds and destroys it 0.6 seconds later.
 * IncreaseChatMessageOffset raises it 20 pixels on each call, with no upper limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiRoundStatMessage : MonoBehaviour
{
	/// <summary>
	/// Distance from the bottom of the screen to the line's top edge.
	/// </summary>
	private const float height = 180f;

    public GUISkin guiSkin;
	public string prefix;
	public string message;
	public string playerName;
	public float timeToLive;
	
	public int teamId = -1;
	
	float nextTextOffset = 0;
	float textAlpha = 0;
	float textOffset;
	
	bool initialized = false;
	Vector2 messageSize;
	Vector2 prefixSize;
	Vector2 playerNameSize;
	
	Color messageColor;
	
	Vector2 offset;
	
	
	public IEnumerator Start()
	{
		messageColor = Color.white;
		
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("textAlpha", 1f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		yield return new WaitForSeconds(timeToLive);
			
		aniMateHashtable.Clear();
		aniMateHashtable.Add("textAlpha", 0f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		// Waiting slightly longer than the 0.5-second fade lets alpha reach zero before the object
		// is destroyed.
		yield return new WaitForSeconds(0.6f);
		
		Destroy(gameObject);
	}
	
	public void IncreaseChatMessageOffset()
	{
		nextTextOffset += 20f;
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("textOffset", nextTextOffset);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
	}
	
	void OnGUI()
	{
		GUI.skin = guiSkin;
		
		if (!initialized)
		{
			prefixSize = GUI.skin.label.CalcSize(new GUIContent(prefix));
			// The extra 5 and 7 pixels leave gaps between the prefix, name and message.
			prefixSize.x += 5;
			
			playerNameSize = GUI.skin.label.CalcSize(new GUIContent(playerName));
			playerNameSize.x += 7f;
			
			messageSize = GUI.skin.label.CalcSize(new GUIContent(message));
			
			// Subtracting offset from each rect centre shifts everything 10 pixels right, and
			// offset.y carries textOffset upward; for example, textOffset 40 puts the top at
			// Screen.height - 220.
			offset = new Vector2(-10f, 0);
			
			initialized = true;
		}
		
		offset.y = textOffset;

		
		// prefix
		Rect prefixRect = new Rect(0,Screen.height - height,prefixSize.x,20f);
		prefixRect.center -= offset;
		
		SetPrefixColor();
		UnityGUIHelper.ShadowLabel(prefixRect, prefix);
		
		GUI.color = Color.white;
		
		// player name
		Rect playerNameRect = new Rect(prefixSize.x + 0f, Screen.height - height, playerNameSize.x, 20f);
		playerNameRect.center -= offset;
		
		SetNameColor();
		UnityGUIHelper.ShadowLabel(playerNameRect, playerName);
		
		GUI.color = Color.white;
		
		// message
		Rect messageRect = new Rect(prefixSize.x + playerNameSize.x, Screen.height - height, messageSize.x, 20f);
		messageRect.center -= offset;
		
		SetMessageColor();
		UnityGUIHelper.ShadowLabel(messageRect, message);
		
		GUI.color = Color.white;
	}
	
	void SetPrefixColor()
	{
		Color color = Color.yellow;
		color.a = this.textAlpha;
		GUI.color = color;
	}

	void SetNameColor()
	{
		Color color;
		// Any teamId other than -1 indexes chatColors, which has two entries filled by
		// GuiChatMessages.
		if (teamId == -1)
		{
			color = Color.gray;
		}
		else
		{
			color = GuiChatMessages.chatColors[teamId];
		}
		
		// Unlike chat lines, alpha always follows textAlpha, even while the player is typing.
		color.a = this.textAlpha;
		GUI.color = color;
	}
	
	void SetMessageColor()
	{
		Color color = Color.white;	
		color.a = this.textAlpha;
		GUI.color = color;
	}
}
