/*
 * Registers one player's hit region with HitBoxManager and can copy a target bone's position and
 * rotation. Start turns its collider off. UpdatePosition snaps to target and is reached through
 * HitBoxManager.UpdateHitBoxPositions, which Looking calls in LateUpdate.
 */
using UnityEngine;


public class HitBox : MonoBehaviour
{
	public enum HitBoxType { Arms, Legs, Body, Head }
	
	public HitBoxType hitBoxType;
	public Transform target;
	
	protected int playerId = -1;
	
	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	public int GetPlayerId()
	{
		return playerId;
	}

	void Start()
	{
		HitBoxManager.RegisterHitBox(this);
		GetComponent<Collider>().enabled = false;
	}

	void OnDestroy()
	{
		HitBoxManager.UnregisterHitBox(this);
	}

	public void UpdatePosition()
	{
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}
