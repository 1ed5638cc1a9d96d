/*
 * Shows a single tooltip box with an icon, fading and sliding it in and out. The static toolTip
 * property works through the instance stored by Awake. A new non-empty text replaces the shown one
 * and fades in; an empty one fades out and clears the text only after the fade. Each fade first
 * stops any running animation and coroutine, so a newer request cancels an older one.
 */
using System.Collections;
using UnityEngine;

public class GuiToolTip : MonoBehaviour
{
	/// <summary>
	/// Set by Awake; using toolTip before then throws NullReferenceException.
	/// </summary>
	private static GuiToolTip _instance = null;
	
	public GUISkin guiSkin;

	public Texture2D toolTipIcon;
	private string _toolTip = string.Empty;
	/// <summary>
	/// The last value assigned, used to skip repeats; it starts null, so even a first empty
	/// assignment runs a fade-out.
	/// </summary>
	private string _rawToolTip;
	private float yOffset = 0;
	private float fadeAlpha = 0;
	private float fadeDelay = 0.5f;

	public static string toolTip
	{
		set
		{
			if (_instance._rawToolTip == value)
			{
				return;
			}
			_instance._rawToolTip = value;

			// On empty input the old text is kept, so it stays readable while fading out.
			if (value == string.Empty)
			{
				_instance.FadeOut();
			}
			else
			{
				_instance._toolTip = value;
				_instance.FadeIn();
			}
		}
		get
		{
			return _instance._toolTip;
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	void FadeIn()
	{
		Ani.Mate.StopAll(this);
		StopAllCoroutines();
		StartCoroutine(FadeInCoroutine());
	}
	
	IEnumerator FadeInCoroutine()
	{
        Hashtable aniMateHashtable = new Hashtable();
        // Targets for yOffset and fadeAlpha, handed to Ani.Mate.To with fadeDelay as the duration:
        // the box rises to offset 0 and becomes opaque.
        aniMateHashtable.Add("yOffset", 0);
        aniMateHashtable.Add("fadeAlpha", 1);
        aniMateHashtable.Add("easing", typeof(QuadraticEasing));
        aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, fadeDelay, aniMateHashtable);
		yield return new WaitForSeconds(fadeDelay);		
	}
	
	void FadeOut()
	{
		Ani.Mate.StopAll(this);
		StopAllCoroutines();
		StartCoroutine(FadeOutCoroutine());
	}
	
	IEnumerator FadeOutCoroutine()
	{
        Hashtable aniMateHashtable = new Hashtable();
        aniMateHashtable.Add("yOffset", 50);
        aniMateHashtable.Add("fadeAlpha", 0);
        aniMateHashtable.Add("easing", typeof(QuadraticEasing));
        aniMateHashtable.Add("direction", EasingType.In);
        Ani.Mate.To(this, fadeDelay, aniMateHashtable);
		yield return new WaitForSeconds(fadeDelay);
		
		// Clears the text only if no non-empty tooltip arrived during the fade.
		if (_rawToolTip == string.Empty)
		{
		    _toolTip = string.Empty;
		}
	}

    void OnGUI()
    {
        if (_toolTip != string.Empty)
        {
            GUI.skin = this.guiSkin;
            GUI.depth = -10;
            GUI.color = new Color(1, 1, 1, fadeAlpha);

            Rect windowRect = new Rect(250, 30 + yOffset, 250, 300);
            // Centres the icon on the box's top-left corner: a 32 by 32 icon at yOffset 0 gives
            // the rect (234, 14, 32, 32).
            Rect toolTipIconRect = new Rect(windowRect.x - toolTipIcon.width / 2, windowRect.y - toolTipIcon.height / 2, toolTipIcon.width, toolTipIcon.height);

            // Draw tooltip
            GUILayout.BeginArea(windowRect);
            GUILayout.BeginVertical("box");
            GUILayout.Label(_toolTip, "h1");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            GUI.DrawTexture(toolTipIconRect, toolTipIcon);
        }


    }
}
