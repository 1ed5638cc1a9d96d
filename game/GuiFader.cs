/*
 * Draws a full-screen black overlay whose opacity is fadeAlpha, and animates that value through
 * Ani.Mate from coroutines. Start registers the component as the static instance that StaticFadeIn
 * and StaticFadeOut use. Those two first snap fadeAlpha to the opposite end, so each fade starts
 * from fully dark or fully clear. OnGUI paints the overlay only while fadeAlpha is above zero.
 */
using UnityEngine;
using System.Collections;

public class GuiFader : MonoBehaviour {
	public static GuiFader instance = null;
	
	public Texture2D whiteTex;
	public bool autoFadeIn = false;
	public float fadeAlpha = 1.0f;

	private float fadeDelay = 1.0f;
	/// <summary>
	/// GUI depth for the overlay. It is -1 for full fades and 1 for the partial FadeOut(float), so
	/// a partial fade sits beneath GUI drawn at depth 0 or -1.
	/// </summary>
	private int fadeDepth = -1;

	void Start() {
		instance = this;
		
		if (autoFadeIn) {
			StartCoroutine(FadeIn());
		}

		gameObject.AddComponent<GuiTest>();
	}

	public static void StaticFadeIn() {
		instance.fadeAlpha = 1.0f;
		instance.StartCoroutine(instance.FadeIn());
	}

    public static void StaticFadeOut() {
		instance.fadeAlpha = 0f;
		instance.StartCoroutine(instance.FadeOut());
	}

	public IEnumerator FadeIn() {
		fadeDepth = -1;
		// Stops earlier tweens and coroutines on this component, so only the newest fade drives
		// fadeAlpha.
		Ani.Mate.StopAll(this);
		StopAllCoroutines();
		var aniMateHashtable = new Hashtable();
		// A target of 0 clears the screen over fadeDelay seconds.
		aniMateHashtable.Add("fadeAlpha", 0);
		Ani.Mate.To(this, fadeDelay, aniMateHashtable);		
		yield return new WaitForSeconds(fadeDelay);
	}

	public IEnumerator FadeOut() {
		fadeDepth = -1;
		Ani.Mate.StopAll(this);
		StopAllCoroutines();
		var aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("fadeAlpha", 1);
		Ani.Mate.To(this, fadeDelay, aniMateHashtable);		
		yield return new WaitForSeconds(fadeDelay);
	}
	
	/// <summary>
	/// fadeStrength is the target alpha. For example, 0.5 leaves the screen half dark.
	/// </summary>
	public IEnumerator FadeOut(float fadeStrength) {
		fadeDepth = 1;
		Ani.Mate.StopAll(this);
		StopAllCoroutines();
		var aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("fadeAlpha", fadeStrength);
		Ani.Mate.To(this, fadeDelay, aniMateHashtable);		
		yield return new WaitForSeconds(fadeDelay);
	}
	
	void OnGUI() {
		if (fadeAlpha > 0.0f) {
			GUI.depth = fadeDepth;
			// Tinting whiteTex black with alpha fadeAlpha gives black at that opacity. The color
			// is reset to white afterwards so later GUI calls are not tinted.
			GUI.color = new Color(0.0f, 0.0f, 0.0f, fadeAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteTex);
			GUI.color = Color.white;
		}
	}
}
