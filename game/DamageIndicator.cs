/*
 * Draws a red marker that rotates around the screen centre to point toward whoever last damaged
 * the local player, fading out over time. A qualifying damage event resets alpha and enables the
 * component. Update then decays alpha, disables the component at zero and recomputes the angle
 * dir, which OnGUI uses to rotate the texture.
 */
using System;
using UnityEngine;

public class DamageIndicator : MonoBehaviour
{
	public Texture2D damageIndicatorTexture;

	float alpha = 1.0f;
	float dir;
	Transform target; // the player's transform that we want to spin towards.
	/// <summary>
	/// Distance in GUI pixels above the screen centre at which the texture is drawn, so rotating
	/// about the centre swings it on a circle of this radius.
	/// </summary>
	readonly float height = 250;
	
	
	
	void Start()
	{
		EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
		// Starts disabled so neither Update nor OnGUI runs until a qualifying hit arrives.
		enabled = false;
	}
	
	void OnEventPlayerDamage(EventPlayerDamage e)
	{
		// check if we're the one getting hurt
		if (e.victimId != PhotonHelper.LocalPlayerId)
		{
			return;
		}
		
		// are they on?
		if (!GuiGameplayOptionsTab.showDamageIndicator)
		{
			return;
		}
		
		// dont do this on nade damage
		if (e.damageType == EventPlayerDamage.DamageTypes.Nade)
		{
			return;
		}
		
		// dont show on fall damage
		if (e.damageType == EventPlayerDamage.DamageTypes.Fall)
		{
			return;
		}
		
		alpha = 1.0f;
		enabled = true;
		
		NetworkPlayer attacker = PhotonHelper.GetPlayer(e.attackerId);
		// Target stays null if the attacker is unknown, and Update then leaves dir at its previous
		// value.
		target = attacker != null ? attacker.physicalPlayer : null;
	}
	
	void OnGUI()
	{
		GUI.color = new Color(1, 0, 0, alpha);
		Vector2 pos = new Vector2();
		pos.x = Screen.width/2 - damageIndicatorTexture.width/2;
		pos.y = Screen.height/2;
		pos.y = pos.y - height;
		
		Matrix4x4 tempMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(dir, new Vector2(Screen.width/2, Screen.height/2));
		GUI.DrawTexture(new Rect(pos.x,pos.y, damageIndicatorTexture.width, damageIndicatorTexture.height), damageIndicatorTexture);
		// Restoring the matrix keeps the rotation from leaking into later GUI drawing.
		GUI.matrix = tempMatrix;
		GUI.color = Color.white;
	}
	
	void Update()
	{
		// decay
		alpha -= Time.deltaTime * 0.4f;
		// At 0.4 per second, alpha goes from 1 to 0 in 2.5 seconds, after which rendering stops.
		if (alpha <= 0)
		{
			// stop renders
			enabled = false;
		}
		
		// no target
		if (PhotonHelper.LocalPlayer == null || PhotonHelper.LocalPlayer.physicalPlayer == null)
		{
			return;
		}

		// still no target?
		if (target == null)
		{
			return;
		}

		Vector3 targetDir = target.position - PhotonHelper.LocalPlayer.physicalPlayer.position;
		// Flattening to the horizontal plane keeps height differences from changing the angle.
		targetDir.y = 0;
		targetDir.Normalize();
				
		Vector3 fwd = Camera.main.transform.forward;
		
		float dot = Vector3.Dot(fwd, targetDir);
				
		Vector3 cross = Vector3.Cross(fwd, targetDir);
		// (1 - dot) maps the cosine to the range 0..2, giving 0 degrees straight ahead, 90 at a
		// right angle and 180 directly behind. The sign of cross.y picks the turn direction, so
		// dot 0 with cross.y > 0 gives dir = 90.
		if(cross.y > 0)
 		{
			dir = (1-dot) * 90;
 		}
		else
		{
			dir = (1-dot) * -90;
		}
	}
}
