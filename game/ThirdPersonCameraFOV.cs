/*
 * Sets the camera field of view. While aiming or using binoculars it eases toward a fixed zoom
 * value; otherwise it widens as the player moves faster. It takes action and spawn events from the
 * local player's event manager. Each spawn clears both zoom flags and caches the player's
 * controller and motor, which VelocityBasedFOV reads, so Update does nothing until the first
 * spawn. defaultFOV is read from the camera in Start.
 */
using UnityEngine;

public class ThirdPersonCameraFOV : MonoBehaviour 
{
	
	#region Variables
	protected bool isZoomingIn = false;
	protected bool isZoomingInBinoculars = false;
	
	public float fovDelta = 30;
	public float fovSniper = 30;		// fov for Sniper Rifle when aiming 
	public float fovBinocular = 10;		// zoom fov
	public float fovAdjustSpeed = 10;	// speed to adjust the fov
	
	// sounds playing 
	public AudioClip zoomInAudio;
	public AudioClip zoomOutAudio;
	#endregion
	
	#region Variables - Private
	private Transform player;							// player.
	
	private CharacterController characterController;
	private NormalCharacterMotor normalCharacterMotor;
	
	protected float fov = 70;

	private float defaultFOV;								// default FOV.
	#endregion	
	
	void Start()
	{
		this.defaultFOV = camera.fov;
		
		EventManager eventManager = EventManagerFactory.GetLocalPlayerEventManager();
		eventManager.AddListener<EventPlayerAction>(this.OnEventPlayerAction);
		eventManager.AddListener<LocalEventPlayerSpawned>(this.AfterEventPlayerSpawned, true);
	}
	
	// Fired when player aims or uses binoculars
	private void OnEventPlayerAction(EventPlayerAction actionEvent)
	{
		if (!enabled) return;
		
		// for sniper 
		if (actionEvent.actionId == EventPlayerAction.ActionTypes.Accuracy)
		{
			// isKeyDown is true on press and false on release, so zoom lasts only while the key is
			// held.
			this.isZoomingIn = actionEvent.isKeyDown;
			
			// when player use sniper 
			if (PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon().weaponType == WeaponModel.WeaponType.Sniper)
			{
				// sound 
				AudioClip clip;
				if (isZoomingIn)
				{
					clip = this.zoomInAudio;
				}
				else
				{
					clip = this.zoomOutAudio;
				}
				// Aiming plays a sound only with a sniper weapon; binoculars always play one.
				AudioSource.PlayClipAtPoint(clip, transform.position);
			}
			
			
			// fov.
			if (isZoomingIn)
				fov = PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon().GetZoomFov();
			else
				fov = this.defaultFOV;
			
		}
		// for binoculars
		else if (actionEvent.actionId == EventPlayerAction.ActionTypes.Binoculars)
		{
			this.isZoomingInBinoculars = actionEvent.isKeyDown;
			
			// sound 
			AudioClip clip;
			if (isZoomingInBinoculars)
			{
				clip = this.zoomInAudio;
			}
			else
			{
				clip = this.zoomOutAudio;
			}
			AudioSource.PlayClipAtPoint(clip, transform.position);
			
			
			// fov.
			if (isZoomingInBinoculars)
				fov = this.fovBinocular;
			else
				fov = this.defaultFOV;
		}	
	}

	/// <summary>
	/// after player spawne.
	/// </summary>
	/// <param name='playerSpawnedEvent'>
	/// Player spawned event.
	/// </param>
	private void AfterEventPlayerSpawned(LocalEventPlayerSpawned playerSpawnedEvent)
	{
		// Clears zoom left over from before the respawn.
		this.isZoomingIn = false;
		this.isZoomingInBinoculars = false;
		
		fov = defaultFOV;
		
		player = PhotonHelper.LocalPlayer.physicalPlayer;
		characterController = player.GetComponent<CharacterController>();
		normalCharacterMotor = player.GetComponent<NormalCharacterMotor>();
	}
	
	
	void Update()
	{
		if (!player) return;
		
		if (this.isZoomingIn || this.isZoomingInBinoculars)
			StaticBasedFOV();
		else
			VelocityBasedFOV();
	}
	
	void StaticBasedFOV()
	{
		// The step is Time.deltaTime times fovAdjustSpeed, so the view eases toward the target. At
		// 60 fps with speed 10, each frame closes about a sixth of the remaining gap.
		camera.fov = Mathf.Lerp(camera.fov, fov, Time.deltaTime * fovAdjustSpeed);
	}
	
	/// <summary>
	/// Velocity based 
	/// </summary>
	void VelocityBasedFOV()
	{
		// Speed as a fraction of maxForwardSpeed.
		float velocity = characterController.velocity.magnitude / normalCharacterMotor.maxForwardSpeed;
		
		// Below half of max speed this gives 0. A ratio of 0.75 gives 0.5, so with fovDelta 30 the
		// view widens by 15. A ratio of 1 gives the full fovDelta, and the value keeps rising to 2
		// at a ratio of 1.5.
		velocity = Mathf.Clamp01(velocity - 0.5f) / 0.5f;
		
		camera.fov = Mathf.Lerp(camera.fov, this.defaultFOV + this.fovDelta * velocity, Time.deltaTime * fovAdjustSpeed);
	}
}
