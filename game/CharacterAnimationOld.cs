/*
 * Animates a character with separate lower-body and upper-body layers. Key-state events pick a leg
 * clip (idle, run, sprint or strafe) and cross-fade to it. Reload and melee or grenade fire play
 * upper-body clips. LateUpdate sets the leg clip speeds from horizontal velocity, and the
 * EventManager for _playerId supplies the events, so SetPlayerId must be called before Start.
 */
using UnityEngine;

public class CharacterAnimationOld : MonoBehaviour {
	
	protected int _forwardMotion;
	protected int _backwardMotion;
	protected int _leftMotion;
	protected int _rightMotion;
	protected bool _isSprinting;
	
	protected CharacterController _characterController;
	
	public float runSpeedMod = 0.15f;
	public float strafeSpeedMod = 0.2f;
	public float sprintSpeedMod = 0.1f;
	protected int _playerId = -1;
	
	protected readonly int UPPER_BODY_LAYER = 1;
	protected readonly int LOWER_BODY_LAYER = 2;
	
	protected void SetPlayerId(int id)
	{
		_playerId = id;
	}
	
	void Start()
	{
		_characterController = (transform.root.gameObject.GetComponent(typeof(CharacterController)) as CharacterController);
		
		//Add all the animation to appropriate layers 
		animation["lower_idle"].layer = LOWER_BODY_LAYER;
		animation["lower_run"].layer = LOWER_BODY_LAYER;
		animation["lower_sprint"].layer = LOWER_BODY_LAYER;
		animation["lower_strafe"].layer = LOWER_BODY_LAYER;
		animation["lower_jump"].layer = LOWER_BODY_LAYER;
		// Play stops only clips on its own layer, so lower_idle and upper_idle_rifle both keep
		// running.
		animation.Play("lower_idle");
		
		animation["upper_idle_rifle"].layer = UPPER_BODY_LAYER;
		animation["upper_melee"].layer = UPPER_BODY_LAYER;
		animation["upper_reload"].layer = UPPER_BODY_LAYER;
		animation["upper_reload"].normalizedSpeed = 0.7f;
		//Set up animations weights to start things off
		animation.Play("upper_idle_rifle");
		
		//Set up animation listeners
		EventManager localEventManager = EventManagerFactory.GetEventManager(_playerId);
		localEventManager.AddListener<LocalEventWeaponReload>(OnEventWeaponReload);
		localEventManager.AddListener<LocalEventWeaponFire>(OnEventWeaponFire);
		localEventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
	}
	
	void OnEventWeaponReload(LocalEventWeaponReload ef)
	{
		animation.CrossFade("upper_reload", 0.1f);
	}
	
	void OnEventWeaponFire(LocalEventWeaponFire ef)
	{
		//these need to reset in cases where the animation is already playing to restart it
		if (ef.weaponModel.weaponType == WeaponModel.WeaponType.Melee || ef.weaponModel.weaponType == WeaponModel.WeaponType.Nade)
		{
			// Grenades share the melee clip; any other weapon type starts no upper-body clip here.
			animation.Stop("upper_melee");
			animation.CrossFade("upper_melee", 0.1f);
		}
	}
	
	void OnEventPlayerAction(EventPlayerAction e)
	{
		if (e.actionId == EventPlayerAction.ActionTypes.MoveForward)
		{
			_forwardMotion = e.isKeyDown? 1:0;
		}
		else if (e.actionId == EventPlayerAction.ActionTypes.MoveBackward)
		{
			_backwardMotion = e.isKeyDown? 1:0;
		}
		else if (e.actionId == EventPlayerAction.ActionTypes.MoveLeft)
		{
			_leftMotion = e.isKeyDown? 1:0;
		}
		else if (e.actionId == EventPlayerAction.ActionTypes.MoveRight)
		{
			_rightMotion = e.isKeyDown? 1:0;
		}
		else if (e.actionId == EventPlayerAction.ActionTypes.Sprinting)
		{
			_isSprinting = e.isKeyDown;
		}
		else if (e.actionId == EventPlayerAction.ActionTypes.Jump)
		{
			animation.CrossFade("lower_jump", 0.25f);
			// The leg clip chosen from the key state at the moment of the jump is queued to follow
			// once lower_jump ends.
			animation.CrossFadeQueued(GetDesiredLegAnimation(), 0.25f);
			return;
		}
		else
		{
			return;
		}
		
		// Movement and sprint changes end here with a cross-fade to the newly chosen leg clip.
		animation.CrossFade(GetDesiredLegAnimation(), 0.25f);
	}
	
	/// <summary>
	/// Moves the named clip to a layer and returns its state so the caller can set further
	/// properties.
	/// </summary>
	AnimationState SetAnimationToLowerBody(string animationKey)
	{
		animation[animationKey].layer = LOWER_BODY_LAYER;
		return animation[animationKey];
	}
	
	AnimationState SetAnimationToUpperBody(string animationKey)
	{
		animation[animationKey].layer = UPPER_BODY_LAYER;
		return animation[animationKey];
	}
	
	
	/// <summary>
	/// Forward or backward motion wins over strafing, sprint wins over run, and idle is used when
	/// opposite keys cancel out.
	/// </summary>
	string GetDesiredLegAnimation()
	{
		int forward = _forwardMotion - _backwardMotion;
		int right = _rightMotion - _leftMotion;
		
		if (forward != 0)
		{
			if (_isSprinting)
				return "lower_sprint";
			
			return "lower_run";
		}
		
		if (right != 0)
			return "lower_strafe";
		
		return "lower_idle";
	}
	
	void LateUpdate()
	{
		if (_characterController == null)
			return;
		
		Vector3 speed = _characterController.velocity;
		// Vertical velocity is ignored, so jumping or falling does not change the leg clip speed.
		speed.y = 0;
		
		float speedMagnitude = speed.magnitude;
		
		int forward = _forwardMotion - _backwardMotion;
		// At 5 units/s, 5 × 0.15 = 0.75 forward and -0.75 backward, so the run clip reverses when
		// moving backwards.
		animation["lower_run"].normalizedSpeed = speedMagnitude * runSpeedMod * forward;
		
		animation["lower_sprint"].normalizedSpeed = speedMagnitude * sprintSpeedMod * forward;
		
		// The sign runs left minus right, so moving left plays lower_strafe forwards and moving
		// right plays it reversed; at 5 units/s these give 1 and -1.
		int strafe = _leftMotion - _rightMotion;
		animation["lower_strafe"].normalizedSpeed = speedMagnitude * strafeSpeedMod * strafe;
	}
}
