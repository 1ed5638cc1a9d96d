using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Third person camera position.
/// 
/// when player change their posture, change their camera position.
/// </summary>
public class ThirdPersonCameraPosition : MonoBehaviour
{
	#region Variables - Public
	/// <summary>
	/// Target
	/// </summary>
	public Transform standardTarget;
	
	
	/// <summary>
	/// Transform when player run.
	/// </summary>
	public Transform sprintTarget;
	
	/// <summary>
	/// When player aim.
	/// </summary>
	public Transform aimTarget;
	#endregion
	
	
	#region Variables - Private
	private Transform target; 			// Current Target 
	#endregion
	
	// Player's Player Input
	public PlayerInput playerInput;
	private bool isAiming = false;
	/// <summary>
	/// Start registers with the event manager for playerId, so SetPlayerId must run before Start to
	/// get a per-player manager.
	/// </summary>
	protected int playerId = -1;
	
	/// <summary>
	/// Speed of camera 
	/// </summary>
	public float cameraSpeed = 10f;
	
	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	void Awake()
	{
		// Set here so Update has a target before the first state is read.
		this.target = standardTarget;
	}
	
	/// <summary>
	/// Game Event listener
	/// </summary>
	void Start()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
		eventManager.AddListener<EventPlayerAction>(this.OnEventPlayerAction);
	}
	
	
	// Fired from joystick button or keyboard, and change the position of camera 
	private void OnEventPlayerAction(EventPlayerAction actionEvent)
	{
		if (actionEvent.actionId == EventPlayerAction.ActionTypes.Shooting)
		{
			if(actionEvent.isKeyDown)
			{
				// Pressing fire again cancels the pending one-second drop, so the aim view does
				// not fall back during sustained fire. Stopping by name only works because the
				// coroutine is also started by name.
				this.StopCoroutine("StopShooting");
				isAiming = true;
			}
			else
			{
				// After fire is released, the aim view stays for one more second.
				this.StartCoroutine("StopShooting");				
			}
		}
	}
	
	/// <summary>
	/// Stops the shooting by coroutine
	/// </summary>
	/// <returns>
	/// The shooting.
	/// </returns>
	IEnumerator StopShooting()
	{
		yield return new WaitForSeconds(1);
		isAiming = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (playerInput.GetPlayerState())
		{
		// When player run
		case PlayerInput.PlayerState.Sprinting:
			this.target = sprintTarget;
			break;
			
		// When player want to aim.
		case PlayerInput.PlayerState.Accuracy:
			this.target = aimTarget;
			break;
			
		default:
			// In every other state the aim view is used while shooting and for one second
			// afterwards.
			this.target = isAiming ? aimTarget : standardTarget;
			break;
		}
		
		// move the camera position
		transform.localPosition = Vector3.Lerp(transform.localPosition, target.localPosition, Time.deltaTime * cameraSpeed);
	}
}
