/*
 * Drives a player camera view that follows a transform, adds eased recoil and hit kicks through
 * two MouseLook components, and raises a camera-moved event whenever pitch or yaw changes.
 * Subclasses supply the view name. The object is shown only when that name matches the selected
 * CameraView option and canBeActivated is set. Spawning sets canBeActivated, and death or match
 * end clears it. Start registers on the local and global event managers, then hides the object one
 * frame later until a spawn calls Activate.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseCamera : MonoBehaviour
{
	/// <summary>
	/// Name matched against the CameraView option value and GuiGameplayOptionsTab.cameraView to
	/// decide whether this view is shown.
	/// </summary>
	abstract protected string GetCameraViewName();
	
    // Camera References
    public GameObject cameraGO;
    public MouseLook mouseLookX;
    public MouseLook mouseLookY;
    public Transform followTransform;
	
	/// <summary>
	/// Set by Activate on spawn and cleared by Deactivate, so a CameraView change cannot show this
	/// view while dead or after the match.
	/// </summary>
	protected bool canBeActivated = false;
	/// <summary>
	/// True while the accuracy key is held; firing then scales recoil by the weapon's zoom recoil
	/// instead of its normal recoil.
	/// </summary>
	protected bool _isAccuracy = false;
	protected bool _isCrouching = false;
	
    // Player & Network Data
    private float oldPitch;
    private float oldYaw;
    /// <summary>
    /// Frame of the last handled fire event, so several fire events in one frame add recoil only
    /// once.
    /// </summary>
    private int lastFiredBulletFrame = 0;

    protected virtual void Start()
    {
        cameraGO.camera.enabled = true;
        cameraGO.GetComponent<AudioListener>().enabled = true;
		
        EventManager localevent = EventManagerFactory.GetLocalPlayerEventManager();
        localevent.AddListener<EventDeath>(OnEventDeath);
        localevent.AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned);
        localevent.AddListener<LocalEventWeaponFire>(OnEventPlayerFiredBullet);
        localevent.AddListener<EventCameraMoved>(OnEventCameraMoved);
		localevent.AddListener<EventPlayerAction>(OnEventPlayerAction);
		
        EventManager globalEvent = EventManagerFactory.GetEventManager();
        globalEvent.AddListener<EventMatchOver>(OnEventMatchOver);
        globalEvent.AddListener<EventPlayerDamage>(OnEventPlayerDamage);
		globalEvent.AddListener<EventGameplayOption>(OnEventGameplayOption);
		// The object is hidden one frame after Start and stays hidden until Activate or a
		// CameraView option shows it.
		StartCoroutine(DisableOnNextFrame());
    }
	
	public void Init()
	{
		// Each step is wrapped on its own, so an exception from one step, such as a null event,
		// does not stop the next.
		try { Start(); } catch {}
		try { OnEventPlayerDamage(null); } catch {}
		try { OnEventPlayerFiredBullet(null); } catch {}
		ApplyRecoil(new Vector2(0,0), 0);
	}
	
	IEnumerator DisableOnNextFrame()
	{
		yield return 0;
		gameObject.SetActive(false);
	}
	
	void OnEventGameplayOption(EventGameplayOption e)
	{
		try
		{
			// A destroyed Unity object compares equal to null while this handler may still be
			// registered, so the handler returns in that case.
			if( this == null || gameObject == null )
				return;
		}
		catch(System.Exception ex)
		{
			Debug.LogError(ex);
			return;
		}
		
		if( e.key == "CameraView" )
		{
			if( e.value == GetCameraViewName() && canBeActivated)
			{
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnEventPlayerAction(EventPlayerAction e)
	{
		switch( e.actionId )
		{
			case EventPlayerAction.ActionTypes.Accuracy:		
				WeaponModel wm = PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon();
				// Sensitivity scales with the zoom field of view against 70, so a zoom FOV of 35
				// gives 0.5 while aiming and 1 otherwise.
				float zoomSensitivity = wm.GetZoomFov()/70f;
				_isAccuracy = e.isKeyDown;
				mouseLookX.sensitivityMod = _isAccuracy ? zoomSensitivity : 1f;
				mouseLookY.sensitivityMod = _isAccuracy ? zoomSensitivity : 1f;
				
				break;
			case EventPlayerAction.ActionTypes.Binoculars:
				mouseLookX.sensitivityMod = e.isKeyDown ? 0.5f : 1f;
				mouseLookY.sensitivityMod = e.isKeyDown ? 0.5f : 1f;
				
				break;
			case EventPlayerAction.ActionTypes.Crouching:
				_isCrouching = e.isKeyDown;

				break;
			default:
				break;
		}
	}

    protected void OnEventDeath(EventDeath eventData)
    {
		Deactivate();
    }
	
	protected void OnEventMatchOver(EventMatchOver eventData)
	{
		Deactivate();
	}
	
    protected void OnEventPlayerSpawned(LocalEventPlayerSpawned eventData)
    {
		// Clears aim, crouch and sensitivity state left over from the previous life before the
		// view is shown again.
		_isAccuracy = false;
		_isCrouching = false;
		mouseLookX.sensitivityMod = 1f;
		mouseLookY.sensitivityMod = 1f;

        Activate();
    }

    protected void OnEventPlayerFiredBullet(LocalEventWeaponFire eventData)
    {
		if( !(gameObject.activeSelf) )
			return;
		
        if (lastFiredBulletFrame == Time.frameCount)
        {
            return;
        }

        lastFiredBulletFrame = Time.frameCount;

        // Sideways kick is random in -0.2..0.2 and the upward kick is fixed at 0.5 before scaling.
        // With recoil 4 that is up to ±0.8 sideways and 2 up, halved to 1 when crouching.
        Vector2 recoilForce = new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.5f));
        recoilForce = recoilForce * (_isAccuracy ? eventData.weaponModel.GetZoomRecoil() : eventData.weaponModel.GetRecoil());
		if( _isCrouching)
		{
			recoilForce *= 0.5f;
		}
		StartCoroutine(ApplyRecoil(recoilForce, 0.1f));
    }

    protected void OnEventPlayerDamage(EventPlayerDamage eventData)
    {
		if( !(gameObject.activeSelf) )
			return;
		
        if (eventData.victimId != PhotonHelper.LocalPlayer.playerId)
        {
            return;
        }

        // Each axis is random in -0.5..0.5 times the damage, so 20 damage gives up to ±10 on each
        // axis, spread over 0.05 s.
        Vector2 recoilForce = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
        recoilForce = recoilForce * eventData.damage;
        StartCoroutine(ApplyRecoil(recoilForce, 0.05f));
    }

    /// <summary>
    /// Spreads an offset over several frames. Each frame it computes the eased position for the
    /// elapsed time and passes only the change since the last frame to both MouseLooks, so the
    /// offsets add up to the eased value at the full duration. Time is clamped to the duration:
    /// with 0.1 s and 0.03 s frames it steps at 0.03, 0.06, 0.09 and 0.1, then stops. A zero
    /// duration applies nothing.
    /// </summary>
    IEnumerator ApplyRecoil(Vector2 recoilForce, float durationSeconds)
    {
        float time = 0f;
        Vector3 beginPos = Vector3.zero;
        Vector3 endPos = new Vector3(recoilForce.x, recoilForce.y, 0f);
        Vector3 addedPos = Vector3.zero;
        Vector3 movedPos = Vector3.zero;

        while (time < durationSeconds)
        {
            time = Mathf.Min(time + Time.deltaTime, durationSeconds);
            addedPos = Easing.OutQuad(time, beginPos, endPos, durationSeconds);

            Vector3 deltaPos = addedPos - movedPos;
            movedPos = addedPos;

            Vector2 offsetValue = new Vector2(deltaPos.x, deltaPos.y);

            mouseLookX.OffsetCamera(offsetValue);
            mouseLookY.OffsetCamera(offsetValue);

            yield return 0;
        }
    }

    protected void Activate()
    {
		if( PhotonHelper.LocalPlayer != null && PhotonHelper.LocalPlayer.physicalPlayer != null )
		{
			mouseLookX.ResetCameraRotation(PhotonHelper.LocalPlayer.physicalPlayer);
		}
		else
		{
        	mouseLookX.ResetCameraRotation();
		}
        mouseLookY.ResetCameraRotation();
		
		canBeActivated = true;
		// Activation always arms the view, but only the selected view becomes visible; the other
		// stays ready for a later CameraView change.
		if( GuiGameplayOptionsTab.cameraView == GetCameraViewName() )
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
    }

    protected void Deactivate()
    {
		canBeActivated = false;
        gameObject.SetActive(false);
    }

    protected virtual void LateUpdate()
    {
        if (PhotonHelper.LocalPlayer == null)
        {
            return;
        }

        // Moves to the follow point before the look components update, so the pitch and yaw read
        // below include this frame's input.
        transform.position = followTransform.position;
		mouseLookX.ManualLateUpdate();
		mouseLookY.ManualLateUpdate();
        // Pitch is the vertical look's local x angle (0..360) and yaw is the horizontal look's
        // world y angle; these are the values sent in the event.
        float pitch = mouseLookY.transform.localEulerAngles.x;
        float yaw = mouseLookX.transform.rotation.eulerAngles.y;
        // An event is raised only when the pitch or the yaw changes.
        if (pitch != oldPitch || yaw != oldYaw)
        {
            new EventCameraMoved(PhotonHelper.LocalPlayer.playerId, pitch, yaw);
            oldPitch = pitch;
            oldYaw = yaw;
        }
    }
	
	void OnEventCameraMoved(EventCameraMoved e)
	{
		// Only a view that is not selected copies the received angles, so a hidden camera stays
		// aligned with the angles that were raised.
		if( GuiGameplayOptionsTab.cameraView != GetCameraViewName() )
		{
			mouseLookX.rotationX = e.directionY;
			mouseLookX.transform.localEulerAngles = new Vector3(0, mouseLookX.rotationX, 0);
			// MouseLook pitches by -rotationY, so the sent Euler x (0..360) is turned back into -180..180
			// and negated.
			mouseLookY.rotationY = -(e.directionX > 180f ? e.directionX - 360f : e.directionX);
			mouseLookY.transform.localEulerAngles = new Vector3(-mouseLookY.rotationY, 0, 0);
		}
	}
}
