using UnityEngine;

/// <summary>
/// Normal Character Motor
/// </summary>
[RequireComponent (typeof (CharacterController))]
public class NormalCharacterMotor : CharacterMotor
{
	#region Variables - Public
	public Transform xAxisLook;			// Rotation X
	
	public GroundedCheck groundedCheck;	// ground check
	public JumpAudio jumpAudio;
	
	#region Jump Variables
	public bool wallJumpEnabled;		// wall jump 
	public bool doubleJumpEnabled;		// double jump
	private bool canDoubleJump;
	public bool doJump;
	private float lastJump;				// last jump 
	#endregion
	
	#region Ladder Variables
	private bool isOnLadder;			// ladder 
	#endregion
	
	/// <summary>
	/// Rotation speed
	/// </summary>
	public float maxRotationSpeed = 270;
	private bool firstframe = true;
	#endregion
	
	#region Variables - Static
	/// <summary>
	/// Jump Dead zone
	/// after dead zone, player can jump again
	/// </summary>
	private readonly float JUMP_DEAD_ZONE = 0.25f;
	#endregion

	// Teleport 
	private bool doTeleport = false;
	private Vector3 teleportTarget = Vector3.zero;
	
	private CharacterController controller;
	protected int playerId = -1;
	
	public bool IsOnLadder()
	{
		// True only while inside a ladder trigger and not grounded.
		return !grounded && isOnLadder;
	}
	
	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	/// <summary>
	/// Start - get the Character Controller
	/// </summary>
	void Start()
	{
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
	}
	
	// - Teleport -

	private void OnTeleport(Vector3 target)
	{
		// The local player's own motor ignores teleports. Others queue one, and Update applies it.
		if (playerId == PhotonHelper.LocalPlayer.playerId)
		{
			return;
		}
		this.teleportTarget = target;
		this.doTeleport = true;
	}

	// Fix the direction of character
	private void UpdateFacingDirection()
	{
		float directionLength = inputMoveDirection.magnitude;
		
		// With no move input the character faces inputFacingDirection, and at input magnitude 1 it
		// faces the move direction. At 0.5 the two are mixed half and half.
		Vector3 desiredFacingDirection = transform.rotation * inputFacingDirection * (1 - directionLength) + inputMoveDirection * directionLength;
		desiredFacingDirection = Util.ProjectOntoPlane(desiredFacingDirection, transform.up);
		
		desiredFacingDirection = facingRotation * desiredFacingDirection;
		
		// Do the turn
		if (desiredFacingDirection.sqrMagnitude > 0.01f)
		{
			Vector3 newForward = Util.ConstantSlerp(transform.forward, desiredFacingDirection, maxRotationSpeed * Time.deltaTime);
			
			// Projected again so the character stays upright after the slerp.
			newForward = Util.ProjectOntoPlane(newForward, transform.up);
			
			Quaternion newRotation = new Quaternion();
			newRotation.SetLookRotation (newForward, transform.up);
			
			transform.rotation = newRotation;
		}
	}
	
	// - Ladder -
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Ladder")
		{
			this.isOnLadder = true;
		}
	}
	
	// - Ladder - 
	private void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "Ladder")
		{
			this.isOnLadder = false;
		}
	}
	
	/// <summary>
	/// update velocity
	/// </summary>
	private void UpdateVelocity()
	{
		Vector3 velocity = Vector3.zero;
		if (this.isOnLadder)
		{
			velocity = UpdateOnLadderVelocity();
		}
		else
		{
			velocity = UpdateNormalVelocity();
		}
		// Uses fixedDeltaTime because this runs from FixedUpdate. grounded is read after the move,
		// so the jump flags below use the state after moving.
		controller.Move(velocity * Time.fixedDeltaTime);
		this.grounded = this.groundedCheck.IsGrounded();
		
		// In the air, canJump survives only if it was already true and the last jump is more than
		// JUMP_DEAD_ZONE (0.25 s) old. A ladder jump sets lastJump without clearing canJump, so it
		// removes canJump for the next 0.25 s.
		this.canJump = this.grounded || (this.canJump && (this.lastJump + JUMP_DEAD_ZONE < Time.time));
		// Granted on the ground when enabled, then kept until spent.
		this.canDoubleJump = ((this.grounded && this.doubleJumpEnabled) || this.canDoubleJump);
	}
	
	/// <summary>
	/// Update velocity
	/// </summary>
	private Vector3 UpdateNormalVelocity()
	{
		// Calculate how fast we should be moving
		Vector3 currentVelocity = this.controller.velocity;
		Vector3 velocityChange = this.desiredVelocity - new Vector3(currentVelocity.x, 0, currentVelocity.z);
		
		// Air control is 30% of ground control. For example, with maxVelocityChange 10 the change
		// per tick is capped at 10 when grounded and 3 in the air.
		float velocityReductionMultiplier = this.grounded ? 1 : 0.3f;
		
		// Limit the velocity change
		if (velocityChange.magnitude > this.maxVelocityChange * velocityReductionMultiplier)
		{
			velocityChange = velocityChange.normalized * (this.maxVelocityChange * velocityReductionMultiplier);
		}
		
		if (currentVelocity.y > 8)
		{
			// Upward speed above 8 is pulled back to 8 in this tick: 12 becomes 8. This happens
			// after the limit above, so it is not capped by it.
			velocityChange.y = -(currentVelocity.y - 8);
		}

		// Velocity
		Vector3 velocity = currentVelocity + velocityChange;
		
		// jump
		if (doJump)
		{
			if (this.canJump)
			{
				this.jumpAudio.Activate();
				
				// remember when player jump.
				this.lastJump = Time.time;
				
				canJump = false;
				// this press is spent, so the double jump waits for the next one in the air.
				this.doJump = false;
				
				// Zeroing the vertical speed first gives the same jump height whatever the fall
				// speed. sqrt(2·h·g) is the launch speed that reaches height h, for example h 2
				// and g 20 give about 8.94.
				velocity = new Vector3(velocity.x, 0, velocity.z);
				float jumpModifier = 2;
				velocity += transform.up * Mathf.Sqrt(jumpModifier * this.jumpHeight * this.gravity);
				
				// this jump is my jump.
				if (PhotonHelper.LocalPlayerId == playerId)
				{
					// Raised only for the local player's own motor.
					new LocalEventJump(PhotonHelper.LocalPlayerId);
				}
			}
			else if (wallJumpEnabled) // check walljump
			{
				// A wall jump is tried only when an ordinary jump is unavailable.
				Vector3 oppositeVector = this.GetWallJumpVector();
				if (oppositeVector != Vector3.zero)
				{
					jumpAudio.Activate();
					
					oppositeVector.y = 1;
					oppositeVector = transform.TransformDirection (oppositeVector.normalized);
					// The launch grows with current speed. At speed 6 the modifier is 8 instead of
					// 2, which doubles the launch speed.
					float wallJumpModifier = 2 + velocity.magnitude;
					velocity = new Vector3(velocity.x, 0, velocity.z);
					velocity += oppositeVector * Mathf.Sqrt(wallJumpModifier * this.jumpHeight * this.gravity);
					
					// if you walljump, next jump cannot start
					this.doJump = false;
				}
			}
			
			// double jump 
			if (doJump && canDoubleJump)
			{
				this.jumpAudio.Activate();
				
				canDoubleJump = false;	// cant double jump anymore
				velocity = new Vector3(velocity.x, 0, velocity.z);
				float jumpModifier = 2;
				velocity += transform.up * Mathf.Sqrt(jumpModifier * this.jumpHeight * this.gravity);
			}
		}
		
		// Reset jump after all checks are done.
		this.doJump = false;
		
		// Apply gravity
		velocity += transform.up * -this.gravity * Time.fixedDeltaTime;
		
		return velocity;
	}
	
	// wall jump
	protected Vector3 GetWallJumpVector()
	{
		// A wall in front gives z -1, pushing backwards. Walls on opposite sides cancel to zero,
		// which means no wall jump.
		float radius = 2;
		
		Vector3 walljumpVector = Vector3.zero;
		if (Physics.Raycast (transform.position, transform.forward, radius))
			walljumpVector.z--;
		if (Physics.Raycast (transform.position, -transform.forward, radius))
			walljumpVector.z++;
		if (Physics.Raycast (transform.position, transform.right, radius))
			walljumpVector.x--;
		if (Physics.Raycast (transform.position, -transform.right, radius))
			walljumpVector.x++;
		
		return walljumpVector;
	}
	
	// on ladder
	private Vector3 UpdateOnLadderVelocity()
	{
		// Calculate how fast we should be moving
		Vector3 currentVelocity = this.controller.velocity;
		
		// eulerAngles.x of 0 gives 90, 30 gives 30, 45 gives 0 and 60 gives -30. Values of 90 or
		// more keep 90.
		float angle = 90;
		float currentRotation = this.xAxisLook.localRotation.eulerAngles.x;
		if (currentRotation < 90)
		{
			angle -= currentRotation * 2;
		}
		
		// Climbing uses 75% of the desired speed.
		Vector3 targetVelocity = this.desiredVelocity * 0.75f;
		Vector3 rotatedTarget = Quaternion.AngleAxis(angle, -transform.right) * targetVelocity;
		// The vertical speed is steered too. Gravity is never added on a ladder.
		Vector3 velocityChange = rotatedTarget - new Vector3(currentVelocity.x, currentVelocity.y, currentVelocity.z);
		
		float velocityReductionMultiplier = 1;
		
		// Limit the velocity change
		if (velocityChange.magnitude > this.maxVelocityChange * velocityReductionMultiplier)
		{
			velocityChange = velocityChange.normalized * (this.maxVelocityChange * velocityReductionMultiplier);
		}
		
		// Velocity
		Vector3 velocity = currentVelocity + velocityChange;
		
		// jump
		if (doJump)
		{
			// A ladder jump is always allowed. It sets lastJump but does not clear canJump.
			this.lastJump = Time.time;
			
			velocity = new Vector3(velocity.x, 0, velocity.z);
			velocity += (transform.forward + transform.up) * Mathf.Sqrt(2 * this.jumpHeight * this.gravity);
		}
		this.doJump = false;
		
		return velocity;
	}
	
	void Update()
	{
		// - normal Update -
		// Update facing and do teleport.
		this.UpdateFacingDirection();
		if (doTeleport)
		{
			// The flag is cleared before moving, so each queued teleport is applied once.
			doTeleport = false;
			transform.position = this.teleportTarget;
		}
	}
	
	// physics
	void FixedUpdate()
	{
		this.UpdateVelocity();	
	}
	
	
	
	/// <summary>
	/// Check the player can jump.
	/// </summary>
	public bool CanJump()
	{
		// Each call raycasts for walls when wall jumping is enabled.
		return this.canJump || this.canDoubleJump || this.CanWallJump();
	}
	
	/// <summary>
	/// Can wall jump.
	/// </summary>
	private bool CanWallJump()
	{
		if (!this.wallJumpEnabled) return false;
		
		Vector3 oppositeVector = this.GetWallJumpVector();
		return oppositeVector != Vector3.zero;
	}
}
