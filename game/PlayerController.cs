/*
 * Turns player actions into movement and stamina. Key states and camera yaw arrive from that
 * player's EventManager. Each frame Update changes stamina and UpdateFixedCamera writes a facing
 * direction and a scaled input vector to the NormalCharacterMotor, with sprint speed and jumps
 * depending on stamina. For the local player, repeating invokes create an EventPlayerMoved with
 * the current position whenever it has changed.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public NormalCharacterMotor platformCharacterMotor;
	private float _playerCurrentStamina;
	public GameObject sprintBreathingGO;
	/// <summary>
	/// Base speed factor: Accuracy or Binoculars key-down sets 0.25, Running or Sprinting key-down
	/// sets 0.5, and key-up leaves it unchanged.
	/// </summary>
	private float weaponSpeedMod = 0.5f;
	protected int _playerId = -1;
	public float weaponSpeedMultiplier = 1f;
	private Vector3 lastSentMovementPoisiton = Vector3.zero;
	private int _forwardMotion;
	private int _backwardMotion;
	private int _leftMotion;
	private int _rightMotion;
	private bool _isSprinting;
	private bool _isCrouching;
	private float _currentCameraAngle = 40f;
	private readonly float SEND_MOVEMENT_FREQUENCY = 0.5f;
	private readonly float SEND_MOVEMENT_FORCE_RESEND_FREQUENCY = 5f;
	private readonly float PLAYER_JUMP_COST = 20f;
	#region public variables
	
	public float playerCurrentStamina
	{
		// Stamina is read and written only through UnityHelper.MemoryGetter and MemorySetter, so
		// code should use this property rather than the field.
		get { return UnityHelper.MemoryGetter(_playerCurrentStamina, 22, 33); }
		set { _playerCurrentStamina = UnityHelper.MemorySetter(value, 22, 33); }
	}
	#endregion
	
	protected void SetPlayerId(int id)
	{
		_playerId = id;
	}
	
	void Start() 
	{
		playerCurrentStamina = 100;
		
		EventManager localEventManager = EventManagerFactory.GetEventManager(_playerId);
		localEventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
		localEventManager.AddListener<EventCameraMoved>(OnEventCameraMoved);
		
		if (PhotonHelper.LocalPlayer.playerId == _playerId)
		{
			// Position checks run every 0.5 s, and every 5 s the last-sent position is cleared.
			InvokeRepeating("SendEventPlayerMoved", 0, SEND_MOVEMENT_FREQUENCY);
			InvokeRepeating("ForceResend", 0, SEND_MOVEMENT_FORCE_RESEND_FREQUENCY);
		}
	}
	
	public void Init()
	{
		try{UpdateStamina(0);}catch{}
		try{Update();}catch{}
		try{OnEventPlayerAction(null);}catch{}
		try{UpdateFixedCamera();}catch{}
	}
	
	void OnEventCameraMoved(EventCameraMoved e)
	{
		_currentCameraAngle = e.directionY;
	}
	
	void SendEventPlayerMoved()
	{
		// Nothing is created while standing still, but after ForceResend zeroes the last position,
		// the next check creates one anyway unless the player sits exactly at the origin.
		if (lastSentMovementPoisiton != transform.position)
		{
			lastSentMovementPoisiton = transform.position;
			new EventPlayerMoved(PhotonHelper.LocalPlayer.playerId, transform.position);
		}
	}
	
	void ForceResend()
	{
		lastSentMovementPoisiton = Vector3.zero;
	}
	
	void Update() 
	{
		// Sprinting drains 18 per second, crouching refills 24 per second and anything else
		// refills 18 per second. Sprinting from 100 empties stamina in about 5.6 s, plus 5 taken
		// when sprint is pressed.
		if (_isSprinting)
			UpdateStamina(-Time.deltaTime * 18f);
		else if (_isCrouching)
			UpdateStamina(Time.deltaTime * 24f);
		else
			UpdateStamina(Time.deltaTime * 18f);
		
		UpdateFixedCamera();
	}
	
	void UpdateStamina(float delta)
	{
		try
		{
			float newStamina = playerCurrentStamina + delta;
			// A change larger than 0.1 that leaves the value the same loads the main menu instead
			// of storing it.
			if (Mathf.Abs(delta) > 0.1f && newStamina == playerCurrentStamina)
			{
				//hack detection
				Application.LoadLevel("MainMenu_NGUI");
			}
			else
			{
				// Regeneration overshoot is cut at 100, and a drain below 0 is cut at 0.
				playerCurrentStamina = Mathf.Clamp (newStamina, 0, 100);
			}
			
			// If the stored value reads back as 100 although the computed value was under 100, the
			// main menu loads.
			if (newStamina < 100 && playerCurrentStamina == 100)
			{
				//another one
				Application.LoadLevel("MainMenu_NGUI");
			}
		}
		catch (Exception)
		{
			// Any exception during the update also loads the main menu.
			Application.LoadLevel("MainMenu_NGUI");
		}
	}
	
	void OnEventPlayerAction(EventPlayerAction e)
	{
		switch(e.actionId)
		{
		case EventPlayerAction.ActionTypes.MoveForward:
			_forwardMotion = e.isKeyDown? 1:0;
			break;
		case EventPlayerAction.ActionTypes.MoveBackward:
			_backwardMotion = e.isKeyDown? 1:0;
			break;
		case EventPlayerAction.ActionTypes.MoveLeft:
			_leftMotion = e.isKeyDown? 1:0;
			break;
		case EventPlayerAction.ActionTypes.MoveRight:
			_rightMotion = e.isKeyDown? 1:0;
			break;
		case EventPlayerAction.ActionTypes.Running:
			if (e.isKeyDown)
			{
				weaponSpeedMod = 0.5f;
			}
			break;
		case EventPlayerAction.ActionTypes.Sprinting:
			if (e.isKeyDown == true)
			{
				UpdateStamina(-5);
				weaponSpeedMod = 0.5f;
			}
			_isSprinting = e.isKeyDown;
			break;
		case EventPlayerAction.ActionTypes.Crouching:
			_isCrouching = e.isKeyDown;
			break;
		case(EventPlayerAction.ActionTypes.Accuracy):
			if (e.isKeyDown)
			{
				weaponSpeedMod = 0.25f;
			}
			break;
		case(EventPlayerAction.ActionTypes.Binoculars):
			if (e.isKeyDown)
			{
				weaponSpeedMod  = 0.25f;
			}
			break;
		case(EventPlayerAction.ActionTypes.Jump):
			// A jump needs more than 20 stamina and costs 20, so at exactly 20 nothing happens.
			if (e.isKeyDown && playerCurrentStamina > PLAYER_JUMP_COST)
			{
				UpdateStamina(-PLAYER_JUMP_COST);
				platformCharacterMotor.doJump = true;
			}
			break;
		}
	}
	
	
	private void UpdateFixedCamera()
	{
		Quaternion camRotation = Quaternion.Euler(0,_currentCameraAngle,0);
		platformCharacterMotor.movementDirection = camRotation * Vector3.forward;
		
		Vector3 cont = new Vector3(_rightMotion - _leftMotion, 0, _forwardMotion - _backwardMotion);
		// Diagonal input (1, 0, 1) has length 1.41 and becomes about (0.71, 0, 0.71), so diagonals
		// are not faster.
		if (cont.magnitude > 1)
			cont = cont.normalized;

		float mod = weaponSpeedMod;
		
		if (_isSprinting)
		{
			// Sprinting at stamina 60 gives 0.5 + 0.3 = 0.8, while crouching halves 0.5 to 0.25;
			// the result is then scaled by weaponSpeedMultiplier.
			mod += 0.5f * (playerCurrentStamina/100);
		}
		else if (_isCrouching)
		{
			mod *= 0.5f;
		}
		
		cont *= mod * weaponSpeedMultiplier;
		platformCharacterMotor.desiredMovementDirection = cont;
	}
}
