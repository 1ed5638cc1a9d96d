/*
 * Plays footstep sounds timed to the walk animation rather than to movement speed. Start finds the
 * CharacterAnimation on the first child of graphicsTransform, subscribes to this player's action
 * events to track the sprint and crouch keys, and starts a coroutine that runs once per frame.
 * While the component and its AudioSource stay enabled, the coroutine turns the animation's
 * normalized walk time into a phase that covers two steps per cycle. Each time that phase wraps,
 * it plays a clip, choosing the clip and volume from the ladder, sprint and crouch state.
 * UpdateOld instead adds up movement speed against footstepFrequency.
 */
using UnityEngine;
using System.Collections;


public class FpsFootsteps : MonoBehaviour
{
	public CharacterController characterController;
	public NormalCharacterMotor normalCharacterMotor;
	public float footstepFrequency = 5f;
	public AudioClip audioClipGrass;
	public AudioClip audioClipGrassDirt;
	public AudioClip audioClipDirt;
	public AudioClip audioClipLadder;
	public Transform graphicsTransform;
	public float sprintingFactor = 1f;
	protected float walkTimeAccumulator;
	protected bool stepLeftFootNext = true;
	protected bool isSprinting;
	protected float lastWalkTime;
	protected bool isCrouching;
	protected CharacterAnimation characterAnimation;
	protected int playerId = -1;
	
	
	
	/// <summary>
	/// Called through BroadcastMessage("SetPlayerId") right after the player is spawned, before
	/// Start, so Start looks up the right player's event manager.
	/// </summary>
	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
		
	void Start()
	{
		characterAnimation = graphicsTransform.GetChild(0).GetComponent<CharacterAnimation>();
		
		EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
		eventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);

		StartCoroutine(UpdateFootsteps());
	}

	void OnEventPlayerAction(EventPlayerAction eventPlayerAction)
	{
		if (eventPlayerAction.actionId == EventPlayerAction.ActionTypes.Sprinting)
		{
			isSprinting = eventPlayerAction.isKeyDown;
		}
		else if (eventPlayerAction.actionId == EventPlayerAction.ActionTypes.Crouching)
		{
			isCrouching = eventPlayerAction.isKeyDown;
		}
	}
	
	IEnumerator UpdateFootsteps()
	{
		// The loop ends for good once the component or its AudioSource is disabled. Enabling them
		// again does not restart it, because Start runs only once.
		while(enabled && GetComponent<AudioSource>().enabled)
		{
			bool isOnLadder = normalCharacterMotor.IsOnLadder();
			
			// Adding 0.25 and doubling maps one walk cycle onto two 0..1 ramps, one per foot. For
			// example, walk time 0.2 gives 0.9, and 0.3 gives 1.1, which wraps to 0.1.
			float normalizedWalkTime = Mathf.Repeat((characterAnimation.GetNormalizedWalkTime() + 0.25F) * 2F, 1F);
			
			// A drop from last frame's phase means the ramp wrapped this frame, so a foot lands
			// now. lastWalkTime starts at 0, so the first frame never triggers.
			if (lastWalkTime > normalizedWalkTime)
			{
				float volumeMultiplier = 1F; 
				AudioClip clipToPlay;
				
				// Ladder takes precedence over sprint, and sprint over crouch. Every case off the
				// ladder uses the dirt clip, and only the volume differs.
				if (isOnLadder)
				{
					GetComponent<AudioSource>().volume = 0.5F;
					clipToPlay = audioClipLadder;
				}
				else if (isSprinting)
				{
					GetComponent<AudioSource>().volume = 1F;
					clipToPlay = audioClipDirt;
				}
				else if (isCrouching)
				{
					GetComponent<AudioSource>().volume = 0.5F;
					clipToPlay = audioClipDirt;
				}
				else
				{
					GetComponent<AudioSource>().volume = 0.75F;
					clipToPlay = audioClipDirt;
				}
				
				// When airborne, a wrap plays nothing and the foot does not alternate, but
				// lastWalkTime is still updated below.
				if (normalCharacterMotor.grounded || isOnLadder)
				{
					// Random pitch is 0.95 to 1, plus 0.05 on left steps, so the two feet sound
					// slightly different.
					GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.95F, 1F);
					if (stepLeftFootNext)
					{
						GetComponent<AudioSource>().pitch += 0.05F;
					}
					stepLeftFootNext = !stepLeftFootNext;
					// The 0.3 scale multiplies the AudioSource volume set above.
					GetComponent<AudioSource>().PlayOneShot(clipToPlay, 0.3f);
				}
			}
			
			// Stored every frame, played or not, so the next wrap is detected against this frame's
			// phase.
			lastWalkTime = normalizedWalkTime;
			yield return 0;
		}
	}	
		
	void UpdateOld()
	{
		if (characterController == null)
		{
			return;
		}
		
		bool isOnLadder = normalCharacterMotor.IsOnLadder();
		
		Vector3 velocity = characterController.velocity;
		
		if (isOnLadder)
		{
			// On a ladder, vertical speed counts and is boosted 1.5 times. On the ground, only
			// horizontal speed counts.
			velocity *= 1.5F;
		}
		else
		{
			velocity.y = 0F;	
		}
		
		float walkSpeed = velocity.magnitude;
		
		float walkSpeedFactor = 1F;
		if (isSprinting)
		{
			walkSpeedFactor = sprintingFactor;
		}
		
		// Adds speed scaled to 60 fps frames. For example, speed 2.5 at 60 fps adds 2.5 per frame,
		// so with the default footstepFrequency of 5 a step fires about every second frame.
		walkTimeAccumulator += (walkSpeed) * (Time.deltaTime * 60F * walkSpeedFactor);
		
		if (walkTimeAccumulator > footstepFrequency)
		{
			stepLeftFootNext = !stepLeftFootNext;
			// Subtracting instead of zeroing keeps the leftover, so steps stay evenly spaced.
			walkTimeAccumulator -= footstepFrequency;
			AudioClip audioClip;
			float footstepVolume = 1F;
			
			if (isOnLadder)
			{
				audio.volume = 0.5F;
				audioClip = audioClipLadder;
			}
			else
			{
				// Volume grows with speed and reaches full at 13 units per second.
				audio.volume = Mathf.Min(walkSpeed / 13F, 1F);
				audio.volume *= footstepVolume;
				audioClip = audioClipDirt;
			}
			
			audio.pitch = UnityEngine.Random.Range(0.95F, 1F);
			
			if (stepLeftFootNext)
			{
				audio.pitch += 0.05F;
			}
			
			audio.PlayOneShot(audioClip);
		}
	}
}
