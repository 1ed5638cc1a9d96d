/*
 * Drives a character's animation clips from per-player events. Start puts the clips on a walk
 * layer and an override layer, starts idle_2 and listens on the EventManager for playerId.
 * Movement, stance and weapon-switch events update key-state fields and call RefreshAnimations,
 * which picks one walk clip and one strafe clip from those fields and fades between the old and
 * new ones. Fire, reload and jump events fade one-shot clips in on the override layer. LateUpdate
 * follows ladder state and sets clip playback speeds from the CharacterController velocity.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {
	
	//the owner should configure the animation component with the correct wrap modes
	
	protected int _forwardMotion;
	/// <summary>
	/// Each motion field is 1 while its key is held and 0 otherwise, so forward minus backward and
	/// right minus left each give -1, 0 or 1.
	/// </summary>
	protected int _backwardMotion;
	protected int _leftMotion;
	protected int _rightMotion;
	protected bool _isSprinting;
	protected bool _isAccuracy;
	protected bool _isClimbing;
	protected bool _isCrouching;
	protected CharacterController _characterController;
	protected NormalCharacterMotor _normalCharacterMotor;
	/// <summary>
	/// Only the Rifle stance picks the gun clips (_2 and _3); the other stances use the no-weapon
	/// _0 clips.
	/// </summary>
	protected WeaponStance _weaponStance = WeaponStance.Rifle;
	protected enum WeaponStance{Rifle, Melee, Nade, Pistol};
	
	public float runSpeedMod = 0.15f;
	public float strafeSpeedMod = 0.2f;
	public float sprintSpeedMod = 0.1f;
	public float climbSpeedMod = 1f;
	protected int playerId = -1;
	
	/// <summary>
	/// Clips on the higher override layer take their weight before the walk layer, so reload,
	/// recoil, punches, throw and jump play over walking.
	/// </summary>
	protected readonly int WALK_LAYER = 1;
	protected readonly int OVERRIDE_LAYER = 2;
	
	/// <summary>
	/// An empty string means no clip of that kind is active; RefreshAnimations compares against
	/// these to fade out the clip being replaced.
	/// </summary>
	protected string _currentWalkAnimation = string.Empty;
	protected string _currentStrafeAnimation = string.Empty;
	//idle_2	is with gun, not in accuracy
	//idle_3	is with gun, in accuracy
	//walk_2	is walk with gun
	//walk_3	is walk with gun, accuracy
	//run_2		is run with gun
	//idle_0	is no weapon
	//climb
	//crouch_walk_2		is crouch walk with gun
	//crouch_walk_3		is crouch walk with gun in accuracy
	//crouch_idle_2		is crouch walk in autofire
	//crouch_idle_3		is crouch walk in accuracy mode
	//crouch_idle_0		is crouch walk with no weapon
	//crouch_walk_0		is crouch walk with no weapon
	//granadethrow
	//jump
	//sprint
	
	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	void Start()
	{
		_characterController = (transform.root.gameObject.GetComponent(typeof(CharacterController)) as CharacterController);
		_normalCharacterMotor = (transform.root.gameObject.GetComponent(typeof(NormalCharacterMotor)) as NormalCharacterMotor);
		
		//Add all the animation to appropriate layers
		animation["idle_2"].layer = WALK_LAYER;
		animation["idle_3"].layer = WALK_LAYER;
		animation["walk_2"].layer = WALK_LAYER;
		animation["walk_3"].layer = WALK_LAYER;
		animation["run_2"].layer = WALK_LAYER;
		animation["run_3"].layer = WALK_LAYER;
		animation["strafe_left_2"].layer = WALK_LAYER;
		animation["strafe_left_3"].layer = WALK_LAYER;
		animation["strafe_right_2"].layer = WALK_LAYER;
		animation["strafe_right_3"].layer = WALK_LAYER;
		animation["sprint"].layer = WALK_LAYER;
		animation["climb"].layer = WALK_LAYER;
		
		animation["idle_0"].layer = WALK_LAYER;
		animation["idle_0"].normalizedSpeed = 0.5f;
		animation["walk_0"].layer = WALK_LAYER;
		
		animation["crouch_walk_2"].layer = WALK_LAYER;
		animation["crouch_walk_3"].layer = WALK_LAYER;
		animation["crouch_idle_2"].layer = WALK_LAYER;
		animation["crouch_idle_3"].layer = WALK_LAYER;
		
		animation["crouch_idle_0"].layer = WALK_LAYER;
		animation["crouch_walk_0"].layer = WALK_LAYER;
		
		animation["jump"].layer = OVERRIDE_LAYER;
		
		// AddMixingTransform with recursive true limits reload and recoil to this spine bone and
		// its children, so the legs keep their walk clip.
		Transform bip01_Spine2 = transform.Find("Bip01/Bip01_Pelvis/Bip01_Spine/Bip01_Spine1/Bip01_Spine2");
		
		animation["reload"].layer = OVERRIDE_LAYER;
		animation["reload"].AddMixingTransform(bip01_Spine2, true);
		
		animation["recoil_2"].layer = OVERRIDE_LAYER;
		animation["recoil_2"].AddMixingTransform(bip01_Spine2, true);
		animation["recoil_3"].layer = OVERRIDE_LAYER;
		animation["recoil_3"].AddMixingTransform(bip01_Spine2, true);
		
		animation["punch_1"].layer = OVERRIDE_LAYER;
		animation["punch_2"].layer = OVERRIDE_LAYER;
		
		animation["throw"].layer = OVERRIDE_LAYER;
		
		//All animation weights start at 0 and nothing is played. Because of this the animation component wrap mode can be set to looping for all animation
		//it is essential to play some animation to get things started
		
		_currentWalkAnimation = "idle_2";
		animation.Play(_currentWalkAnimation);
		
		//Set up animation listeners
		EventManager localEventManager = EventManagerFactory.GetEventManager(playerId);
		localEventManager.AddListener<LocalEventWeaponReload>(OnEventWeaponReload);
		localEventManager.AddListener<LocalEventWeaponFire>(OnEventWeaponFire);
		localEventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
		localEventManager.AddListener<LocalEventWeaponSwitch>(OnLocalEventWeaponSwitch);
	}
	
	void OnEventWeaponReload(LocalEventWeaponReload e)
	{
		
		animation.CrossFade("reload", 0.1f);
		
	}
	
	void OnEventWeaponFire(LocalEventWeaponFire e)
	{
		if (e.weaponModel.weaponType == WeaponModel.WeaponType.Melee)
		{
			// Stop followed by Play restarts the clip from its first frame even if it is mid-play;
			// setting weight 0 and then blending to 1 over 0.1 s fades it in instead of snapping.
			string punchAnim = GetPunch();
			animation.Stop(punchAnim);
			animation.Play(punchAnim);
			animation[punchAnim].weight = 0;
			animation.Blend(punchAnim, 1, 0.1f);
		}
		else if (e.weaponModel.weaponType == WeaponModel.WeaponType.Nade)
		{
			string throwA = "throw";
			animation.Stop(throwA);
			animation.Play(throwA);
			animation[throwA].weight = 0;
			animation.Blend(throwA, 1, 0.1f);
		}
		else
		{
			string rec = GetRecoil();
			animation.Stop(rec);
			animation.Play(rec);
			animation[rec].weight = 0;
			// Recoil blends only to weight 0.25, so it is a partial overlay on the current pose.
			animation.Blend(rec, 0.25f, 0.1f);
		}
	}
	
	void OnLocalEventWeaponSwitch(LocalEventWeaponSwitch e)
	{
		if (e.weaponModel.weaponType == WeaponModel.WeaponType.Melee)
		{
			_weaponStance = WeaponStance.Melee;
		}
		else if (e.weaponModel.weaponType == WeaponModel.WeaponType.Nade)
		{
			_weaponStance = WeaponStance.Nade;
		}
		else
		{
			_weaponStance = WeaponStance.Rifle;
		}
		// A stance change can swap a gun clip for a no-weapon clip, so the clips are picked again.
		RefreshAnimations();
	}
	
	void OnEventPlayerAction(EventPlayerAction e)
	{
		//do some special cases
		if (e.actionId == EventPlayerAction.ActionTypes.Accuracy)
		{
			_isAccuracy = e.isKeyDown;
		}
		//just abide by the rest
		else if (e.actionId == EventPlayerAction.ActionTypes.MoveForward)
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
			// Jump is a one-shot clip and no walk or strafe state changes, so it returns without
			// RefreshAnimations.
			animation.Play("jump");
			animation["jump"].weight = 0;
			animation.Blend("jump", 1, 0.1f);
			return;
		}
		else if (e.actionId == EventPlayerAction.ActionTypes.Crouching)
		{
			_isCrouching = e.isKeyDown;
		}
		else
		{
			// Action ids not handled here leave the clips untouched.
			return;
		}
		
		RefreshAnimations();
	}
	
	void RefreshAnimations()
	{
		if (gameObject == null || animation == null)
			return;
		
		string walkAnimation = GetDesiredWalkAnimation();
		string strafeAnimation = GetDesiredStrafeAnimation();
		
		// A walk and a strafe clip are both chosen only when forward and sideways keys are held
		// without forward sprinting. For example, forward plus right with a rifle and no accuracy
		// gives run_2 at 0.25 and strafe_right_2 at 0.75.
		bool blend = walkAnimation != string.Empty && strafeAnimation != string.Empty;
		
		// The old clip fades to 0 over 0.2 s only when a different clip replaces it.
		if (_currentWalkAnimation != string.Empty && _currentWalkAnimation != walkAnimation)
		{
			animation.Blend(_currentWalkAnimation, 0.0f, 0.2f);
		}
		
		if (_currentStrafeAnimation != string.Empty && _currentStrafeAnimation != strafeAnimation)
		{
			animation.Blend(_currentStrafeAnimation, 0.0f, 0.2f);
		}
		
		if (walkAnimation != string.Empty)
			animation.Blend(walkAnimation, blend? 0.25f:1.0f, 0.2f);
		
		if (strafeAnimation != string.Empty)
			animation.Blend(strafeAnimation, blend? 0.75f:1.0f, 0.2f);
		
		_currentWalkAnimation = walkAnimation;
		_currentStrafeAnimation = strafeAnimation;
	}
	
	/// <summary>
	/// Returns the 0 to 1 phase of the current walk clip, or of the strafe clip when there is no
	/// walk clip, and 0 when idle or no clip is active. The phase is flipped when moving backwards
	/// or climbing down.
	/// </summary>
	public float GetNormalizedWalkTime()
	{
		float normalizedTime = 0.0f;
		
		string key = string.Empty;
		
		if (_currentWalkAnimation != string.Empty)
			key = _currentWalkAnimation;
		else if (_currentStrafeAnimation != string.Empty)
			key = _currentStrafeAnimation;
		
		// This also matches the crouch_idle clips, so every idle phase reads as 0.
		if (key.Contains("idle_"))
			key = string.Empty;
		
		if (key != string.Empty)
		{
			// Looping clips let normalizedTime grow past 1, so Repeat wraps it; 2.3 becomes 0.3,
			// and 0.7 when flipped.
			normalizedTime = Mathf.Repeat(animation[key].normalizedTime, 1.0f);
			
			if (key == "climb")
			{
				// LateUpdate sets the climb speed from vertical velocity, so a negative speed
				// means the character is moving down the ladder.
				if (animation[key].normalizedSpeed < 0.0f)
					normalizedTime = 1.0f - normalizedTime;
			}
			else
			{
				int forward = _forwardMotion - _backwardMotion;
				
				if (forward < 0)
					normalizedTime = 1.0f - normalizedTime;
			}
		}
		
		return normalizedTime;
	}
	
	/// <summary>
	/// Priority: climbing, then forward or backward motion (sprint beats the weapon walk), then a
	/// pure strafe that leaves no walk clip, then idle. Holding forward and backward together
	/// cancels to 0.
	/// </summary>
	string GetDesiredWalkAnimation()
	{
		int forward = _forwardMotion - _backwardMotion;
		int right = _rightMotion - _leftMotion;
		
		if (_isClimbing)
			return "climb";
		
		if (forward != 0)
		{
			if (_isSprinting)
				return "sprint";
			
			return GetWeaponWalk();
		}
		
		if (right != 0)
		{
			return string.Empty;
		}
		
		return GetWeaponIdle();
	}
	
	string GetWeaponWalk()
	{
		if (_weaponStance == WeaponStance.Rifle)
		{
			if (_isCrouching)
			{
				return _isAccuracy ? "crouch_walk_3":"crouch_walk_2";
			}
			else
			{
				return _isAccuracy ? "walk_3":"run_2";
			}
		}
		
		if (_isCrouching)
		{
			return "crouch_walk_0";
		}
		else
		{
			return "walk_0";
		}
	}
	
	string GetWeaponIdle()
	{
		if (_weaponStance == WeaponStance.Rifle)
		{
			if (_isCrouching)
			{
				return _isAccuracy ? "crouch_idle_3":"crouch_idle_2";
			}
			else
			{
				return _isAccuracy ? "idle_3":"idle_2";
			}
		}
		
		if (_isCrouching)
		{
			return "crouch_idle_0";
		}
		else
		{
			return "idle_0";
		}
	}
	
	string GetPunch()
	{
		return _isAccuracy ? "punch_2":"punch_1";
	}
	
	string GetRecoil()
	{
		return _isAccuracy ? "recoil_3":"recoil_2";
	}
	
	string GetDesiredStrafeAnimation()
	{
		int forward = _forwardMotion - _backwardMotion;
		int right = _rightMotion - _leftMotion;
		
		// Sprinting forward and climbing play their clip alone, with no strafe clip.
		if (_isClimbing || (forward != 0 && _isSprinting))
			return string.Empty;
		
		if (right != 0)
		{
			// A negative right value (moving left) maps to the strafe_left clip.
			if (right < 0)
				return _isAccuracy ? "strafe_left_3":"strafe_left_2";
			
			return _isAccuracy ? "strafe_right_3":"strafe_right_2";
		}
		
		return string.Empty;
	}
	
	void LateUpdate()
	{
		if (_characterController == null)
			return;
		
		// RefreshAnimations runs only when the ladder state changes, not every frame.
		if (!_isClimbing)
		{
			_isClimbing = _normalCharacterMotor.IsOnLadder();
			if (_isClimbing)
			{
				RefreshAnimations();
			}
		}
		else
		{
			_isClimbing = _normalCharacterMotor.IsOnLadder();
			if (!_isClimbing)
			{
				RefreshAnimations();
			}
		}
		
		Vector3 speed = _characterController.velocity;
		float verticalSpeed = speed.y;
		// Vertical speed is removed so that falling or jumping does not speed up the walk clips;
		// it is kept separately for the climb clip.
		speed.y = 0;
		
		float horizontalSpeedMagnitude = speed.magnitude;
		int forward = _forwardMotion - _backwardMotion;
		
		//speed control
		
		float speed_walk = horizontalSpeedMagnitude * runSpeedMod * forward;
		float speed_sprint = horizontalSpeedMagnitude * sprintSpeedMod * forward;
		float speed_climb = verticalSpeed * climbSpeedMod;
		
		animation["walk_0"].normalizedSpeed =
			animation["walk_2"].normalizedSpeed =
			animation["walk_3"].normalizedSpeed =
			animation["run_2"].normalizedSpeed =
			animation["run_3"].normalizedSpeed =
			animation["crouch_walk_0"].normalizedSpeed =
			animation["crouch_walk_2"].normalizedSpeed =
			animation["crouch_walk_3"].normalizedSpeed =
			
			speed_walk;
		animation["sprint"].normalizedSpeed = speed_sprint;
		
		animation["climb"].normalizedSpeed = speed_climb;
		
		
		// The absolute value keeps the strafe clips playing forwards, because left and right each
		// have their own clips.
		int strafe = Mathf.Abs(_rightMotion - _leftMotion);
		float speed_strafe = horizontalSpeedMagnitude * strafeSpeedMod * strafe;
		
		animation["strafe_left_2"].normalizedSpeed =
			animation["strafe_left_3"].normalizedSpeed =
			animation["strafe_right_2"].normalizedSpeed =
			animation["strafe_right_3"].normalizedSpeed =
			speed_strafe;
	}
}
