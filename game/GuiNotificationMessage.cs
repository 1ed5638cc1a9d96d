/*
 * Shows one kill notice as a row of colored labels. It fades the row in, holds it for timeToLive
 * seconds, fades it out and then destroys its own GameObject. The spawner fills the public fields
 * right after AddComponent, before Start runs. Ani.Mate tweens the private textAlpha and
 * textOffset fields by name and OnGUI reads them every frame, so renaming those fields breaks the
 * animation. Each call to IncreaseNotificationMessageOffset slides the row 20 pixels lower.
 */
using UnityEngine;
using System.Collections;

public class GuiNotificationMessage : MonoBehaviour
{	
	public GUISkin guiSkin;

	public string victimName;
	public int victimTeamId;
	public string attackerName;
	public int attackerTeamId;
	public float timeToLive;
	
	// Used in Aniamtion
	private float textOffset = 0f;
	private float nextTextOffset;
	private float textAlpha = 0.0f;
	public EventPlayerDamage.DamageTypes damageType;
	
	/// <summary>
	/// Holds exactly two entries, so attackerTeamId and victimTeamId must be 0 or 1, or the index
	/// in OnGUI throws.
	/// </summary>
	private Color[] teamColors;
	
	public IEnumerator Start()
	{						
		teamColors = new Color[2];
		teamColors[0] = new Color(0.42745098f, 0.65490198f, 0.79607844f, 1f);
		teamColors[1] = new Color(0.65490198f, 0.79607844f, 0.42745098f, 1f);
		
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("textAlpha", 1.0f);
        aniMateHashtable.Add("easing", typeof(QuadraticEasing));
        aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		yield return new WaitForSeconds(timeToLive);
		
		aniMateHashtable.Clear();
		aniMateHashtable.Add("textAlpha", 0.0f);
        aniMateHashtable.Add("easing", typeof(QuadraticEasing));
        aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		
		yield return new WaitForSeconds(0.5f);
		
		Destroy(gameObject);
	}
	
	public void IncreaseNotificationMessageOffset()
	{
		// The target is lowered rather than the current textOffset, so calls that arrive mid-tween
		// still add up: after two calls the target is -40 and the row's top moves from 40 to 80.
		nextTextOffset -= 20f;
		
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("textOffset", this.nextTextOffset);
        aniMateHashtable.Add("easing", typeof(QuadraticEasing));
        aniMateHashtable.Add("direction", EasingType.Out);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
	}
	
	private void OnGUI()
	{		
		GUI.skin = guiSkin;				
		
		Rect notificationMessageRect = new Rect(10.0f, 40 - textOffset, 800, 25f);
                                                 		
		GUILayout.BeginArea(notificationMessageRect);
		GUILayout.BeginHorizontal();

		// Every segment uses the shared textAlpha, so the whole row fades as one.
		Color customColor = teamColors[attackerTeamId];
		customColor.a = textAlpha;
		GUI.color = customColor;		
		UnityGUIHelper.ShadowLabel(attackerName);
		
		customColor = Color.white;
		customColor.a = textAlpha;
		GUI.color = customColor;
		UnityGUIHelper.ShadowLabel(" killed");
		
		customColor = teamColors[victimTeamId];
		customColor.a = textAlpha;
		GUI.color = customColor;
		UnityGUIHelper.ShadowLabel(" " + victimName);
		
		customColor = Color.white;
		customColor.a = textAlpha;
		GUI.color = customColor;
		
		// Any other damage type adds no suffix.
		switch (damageType)
		{
			case EventPlayerDamage.DamageTypes.Head:
				UnityGUIHelper.ShadowLabel(" - HEADSHOT!");
				break;
			case EventPlayerDamage.DamageTypes.Melee:
				UnityGUIHelper.ShadowLabel(" - MELEE!");
				break;
			case EventPlayerDamage.DamageTypes.Suicide:
				UnityGUIHelper.ShadowLabel(" - Self-Inflicted");
				break;
			case EventPlayerDamage.DamageTypes.Fall:
				UnityGUIHelper.ShadowLabel(" - Fell Down");
				break;
			case EventPlayerDamage.DamageTypes.Nade:
				UnityGUIHelper.ShadowLabel(" - Grenade");
				break;
			case EventPlayerDamage.DamageTypes.SwappedTeams:
				UnityGUIHelper.ShadowLabel(" - Swapped teams");
				break;
		}		
		
		GUILayout.FlexibleSpace();				
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// Resets the tint so GUI drawn later in the frame is not faded or colored.
		GUI.color = Color.white;
	}
}
