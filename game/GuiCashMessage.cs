/*
 * Draws one floating cash message. Start fades the message in, waits timeToLive seconds, fades it
 * out and destroys it. Each IncreaseMessageOffset broadcast from GuiCash tweens it 20 pixels
 * higher. OnGUI draws it every frame using the current tweened offset and alpha.
 */
using UnityEngine;
using System.Collections;
 
public class GuiCashMessage : MonoBehaviour 
{
	public GUISkin guiSkin;
	
	public string message;
	public float timeToLive;
	
	/// <summary>
	/// textOffset is the value drawn each frame and nextTextOffset is the tween target. Because the
	/// target is kept apart, pushes that arrive mid-tween still add up.
	/// </summary>
	private float textOffset;
	private float nextTextOffset;
	
	private float textAlpha;
	
	private bool initialized = false;
	private Vector2 messageSize;
	
	private Color messageColor;
	public int teamId;
	
	public IEnumerator Start() 
	{
		this.messageColor = Color.white;
		// Render our message
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("textAlpha", 1.0f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.InOut);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		 
		// Wait TIME_TO_LIVE seconds and then fade the text out.
		yield return new WaitForSeconds(this.timeToLive);
		aniMateHashtable.Clear();
		aniMateHashtable.Add("textAlpha", 0.0f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.InOut);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
	}
	
	public void IncreaseMessageOffset()
	{
		// The eighth push reaches 160 and destroys the message early, so at most seven older
		// messages stay stacked above the newest one.
		this.nextTextOffset += 20.0f;
		// Number a high number to go far enough to get off the screen.
		if(this.nextTextOffset >= 160.0f) 
			Destroy(this.gameObject);
		else
		{
			Hashtable aniMateHashtable = new Hashtable();
			aniMateHashtable.Add("textOffset", this.nextTextOffset);
			aniMateHashtable.Add("easing", typeof(QuadraticEasing));
			aniMateHashtable.Add("direction", EasingType.InOut);
			Ani.Mate.To(this, 0.5f, aniMateHashtable);
		}
	}
	
	private void OnGUI()
	{
		GUI.skin = guiSkin;
		
		if (!this.initialized)
		{ 
			// The size is measured only on the first draw, so message must be set before then;
			// later changes keep the old width.
			this.messageSize = GUI.skin.label.CalcSize(new GUIContent(message));
			this.initialized = true;
		}
		
		// The rect sits 135 pixels from the left on the bottom 20-pixel row, then rises by the
		// current offset.
		Rect rect = new Rect(
			135,
			Screen.height - 20,
			this.messageSize.x,
			20
		);
		
		rect.y -= this.textOffset;
		Color temp = this.messageColor;
		temp.a = this.textAlpha;
		GUI.color = temp;
		
	    UnityGUIHelper.ShadowLabel(rect, message);
		// Resets the tint so GUI drawn after this is not faded.
		GUI.color = Color.white;
	}
}
