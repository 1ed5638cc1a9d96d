/*
 * Displays one server notice at the bottom right. It uses the same fade-in, hold and fade-out
 * timing and the same 20-pixel upward shifting as chat lines, so both kinds stack in one column.
 * The notice is removed once newer lines push its offset past 480.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiServerMessage : MonoBehaviour
{
    public GUISkin guiSkin;
	public string message;
	public float timeToLive;
	
	float textOffset = 0;
	float nextTextOffset = 0;
	/// <summary>
	/// Eased by Ani.Mate through the "textAlpha" key, starting fully transparent.
	/// </summary>
	float textAlpha = 0;
	
	bool initialized = false;
	Vector2 messageSize;

	Color messageColor;
	
	public int teamId = 0;
	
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
	}
	
	public void IncreaseChatMessageOffset()
	{
		nextTextOffset += 20f;
		
		// 25 further lines push the offset to 500, over the limit, so the notice is destroyed
		// instead of animated.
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
		
		if (!initialized)
		{
			// Measured once on the first OnGUI call, after the skin's label style is in effect.
			messageSize = GUI.skin.label.CalcSize(new GUIContent(message));
			initialized = true;
		}
		
		// Right-aligned with a 5-pixel margin and placed 80 pixels up, then raised by textOffset,
		// matching GuiChatMessage's message column.
		Rect messageRect = new Rect(Screen.width - messageSize.x - 5f, Screen.height - 80, messageSize.x, 20f);
		messageRect.y -= textOffset;

		Color color = messageColor;
		// While chat input or the console is open, alpha stays full, so faded notices can be read
		// again.
		if (!GuiChat.IsTyping() && !Console.IsEnabled())
		{
			color.a = this.textAlpha;
		}

		GUI.color = color;
		UnityGUIHelper.ShadowLabel(messageRect, message);
		GUI.color = Color.white;
	}
}
