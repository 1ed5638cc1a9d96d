// Stand-in for the Locomotion System's CharacterMotor: the movement wishes and tunables a motor (the game's NormalCharacterMotor) turns into motion.
using UnityEngine;

public abstract class CharacterMotor : MonoBehaviour
{
	public float maxForwardSpeed = 6f;
	public float maxBackwardsSpeed = 6f;
	public float maxSidewaysSpeed = 6f;
	public float maxVelocityChange = 10f;
	public float gravity = 20f;
	public float jumpHeight = 2f;
	public bool canJump = true;
	public bool grounded;

	// World direction the movement input is relative to (the camera's yaw); zero means the
	// character's own forward.
	public Vector3 movementDirection = Vector3.zero;
	// Movement input in that frame: x right, z forward, length 1 for full speed.
	public Vector3 desiredMovementDirection = Vector3.zero;
	// Turns the wanted facing before the motor turns towards it.
	protected Quaternion facingRotation = Quaternion.identity;

	// The frame of movementDirection, levelled.
	protected Quaternion movementRotation
	{
		get
		{
			Vector3 forward = Util.ProjectOntoPlane(movementDirection, transform.up);
			if (forward.sqrMagnitude < 0.0001f) return transform.rotation;
			return Quaternion.LookRotation(forward, transform.up);
		}
	}

	// The world direction to face: movementDirection while one is set (length 1), else none.
	protected Vector3 inputMoveDirection
	{
		get
		{
			Vector3 forward = Util.ProjectOntoPlane(movementDirection, transform.up);
			return forward.sqrMagnitude < 0.0001f ? Vector3.zero : forward.normalized;
		}
	}

	// The movement input in the character's own frame, faced when no direction is set.
	protected Vector3 inputFacingDirection
	{
		get { return Quaternion.Inverse(transform.rotation) * (movementRotation * desiredMovementDirection); }
	}

	// World velocity wanted: the input scaled by the forward, backward and sideways top speeds.
	public Vector3 desiredVelocity
	{
		get
		{
			Vector3 d = desiredMovementDirection;
			Vector3 local = new Vector3(d.x * maxSidewaysSpeed, 0, d.z * (d.z > 0 ? maxForwardSpeed : maxBackwardsSpeed));
			return movementRotation * local;
		}
	}
}
