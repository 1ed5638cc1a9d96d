/*
 * Tracks whether the player touches ground through a trigger collider, and applies fall damage on
 * landing. OnTriggerEnter and OnTriggerExit keep a count of overlapping colliders, ignoring the
 * "Ignore Raycast" and "HitBoxes" layers, and any positive count means grounded. While airborne,
 * Update records the fastest downward speed, resetting it on ladders. On landing it raises a fall
 * damage event with this player as both attacker and victim. For the local player, contact changes
 * also refresh the static last-grounded time.
 */
using UnityEngine;

public class GroundedCheck : MonoBehaviour
{
    protected int playerId = -1;

    protected void SetPlayerId(int playerId)
    {
        this.playerId = playerId;
    }


    public static float localPlayerLastTimeGrounded = 0;
	public CharacterController characterController;

	protected int collisionCount;
	protected float maxFall;

	protected NormalCharacterMotor normalCharacterMotor;
	
	void Start()
	{
		// Expects the motor on the parent object. Update uses it on every airborne frame.
		normalCharacterMotor = transform.parent.gameObject.GetComponent<NormalCharacterMotor>();
	}

    /// <summary>
    /// Calls each handler once, discarding any exception, then resets playerId to -1.
    /// </summary>
    public void init()
    {
        try
        {
            Start();
        }
        catch
        {
        }
        SetPlayerId(-1);
        IsGrounded();
        try
        {
            OnTriggerEnter(null);
        }
        catch
        {
        }
        try
        {
            OnTriggerExit(null);
        }
        catch
        {
        }
        try
        {
            Update();
        }
        catch
        {
        }
    }

	public bool IsGrounded()
	{
		return collisionCount > 0;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast")) return;
		if (collider.gameObject.layer == LayerMask.NameToLayer("HitBoxes")) return;
		collisionCount++;
        if (IsGrounded() && playerId == PhotonHelper.LocalPlayerId)
        {
            localPlayerLastTimeGrounded = Time.time;
        }
	}

	void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast")) return;
		if (collider.gameObject.layer == LayerMask.NameToLayer("HitBoxes")) return;
        // The time is stamped before the decrement, so leaving the last contact still records the
        // moment the player was grounded.
        if (IsGrounded() && playerId == PhotonHelper.LocalPlayerId)
        {
            localPlayerLastTimeGrounded = Time.time;
        }
		collisionCount--;
	}
		
	void Update()
	{
		if (!IsGrounded())
		{
			bool isOnLadder = normalCharacterMotor.IsOnLadder();
			if (isOnLadder)
			{
				maxFall = 0f;
			}
			else
			{
				// velocity.y is negative when falling, so negating it tracks the largest downward
				// speed.
				maxFall = Mathf.Max(-characterController.velocity.y, maxFall);
			}
		}
		else
		{
			// Landing faster than 23 deals the truncated speed minus 22. For example, 30.7 gives
			// 30 - 22 = 8. Speeds of 23 or less deal nothing.
			if (maxFall > 23f)
			{
                new EventPlayerDamage(((int)maxFall) - 22, playerId, playerId, EventPlayerDamage.DamageTypes.Fall, WeaponModel.WeaponType.Melee);
			}
			
			maxFall = 0f;
		}
	}
}
