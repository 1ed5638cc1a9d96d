/*
 * Drives the first-person arms animation for one weapon type. Start assigns layers and speeds,
 * subscribes to local player events and hides the object. Switch, fire and reload events for this
 * weaponType play select, putaway, fire or reload. Movement and sprint keys set flags that
 * RefreshAnimations turns into idle, move or sprint blends, and Update syncs the active move clip
 * to the character's walk cycle. The initialized flag, set in ActivateWeapon and cleared on
 * deactivation, gates the accuracy key and camera-view changes.
 */
using UnityEngine;
using System.Collections;
using System;

public class FirstPersonArmsHud : MonoBehaviour
{
    /// <summary>
    /// Maps an attachment type to the local position the arms move to while the accuracy key is
    /// held.
    /// </summary>
    [Serializable]
    public class AccuracyOffset
    {
        public AttachmentModel.AttachmentType attachmentType;
        public Vector3 offset;
    }

    public WeaponModel.WeaponType weaponType;
    public float animationScale = 1f;

    public AccuracyOffset[] accuracyOffsets;
    public Vector3 standardOffset = Vector3.zero;
    /// <summary>
    /// Ironsight position, taken from the first matching accuracyOffsets entry when an attachment
    /// is added; zero until then.
    /// </summary>
    private Vector3 zoomOffset = Vector3.zero;

    /// <summary>
    /// Each direction flag is 0 or 1, so opposite keys held together cancel out in IsMoving.
    /// </summary>
    protected int moveForward = 0;
    protected int moveBackward = 0;
    protected int moveLeft = 0;
    protected int moveRight = 0;
    protected bool isSprinting = false;
    protected bool isAccuracyIronsight = false;
    protected CharacterAnimation characterAnimation;

    /// <summary>
    /// Unity gives higher layers priority: select and putaway override fire, which overrides move,
    /// which overrides idle.
    /// </summary>
    protected readonly int AA_LAYER_IDLE = 1;
    protected readonly int AA_LAYER_MOVE = 2;
    protected readonly int AA_LAYER_FIRE = 3;
    protected readonly int AA_LAYER_ACTIVATE = 4;

    private bool initialized = false;
    private bool isActive = false;
    /// <summary>
    /// Name of the clip currently blended in on the move layer, or empty when none; Update and
    /// RefreshAnimations both read it.
    /// </summary>
    protected string activeMoveAnimation = string.Empty;

    /// <summary>
    /// Last frame's normalized move time, used as the starting point of Update's angular lerp.
    /// </summary>
    private float loopingCycle = 0f;

	protected bool shouldHide()
	{
		// True for any camera view other than first person; the visual methods return early when
		// it is true.
		return GuiGameplayOptionsTab.cameraView != FirstPersonCamera.PreferenceName;
	}
	
    void Start()
    {
        animation["select"].layer = AA_LAYER_ACTIVATE;
        animation["putaway"].layer = AA_LAYER_ACTIVATE;
        animation["idle"].speed = animationScale;
        animation["move"].speed = animationScale;
        animation["idle"].layer = AA_LAYER_IDLE;
        animation["move"].layer = AA_LAYER_MOVE;
        // Only clip sets with a sprint clip get zoom_idle on the idle layer; RefreshAnimations
        // also does nothing without sprint.
        if (animation["sprint"])
        {
            animation["zoom_idle"].layer = AA_LAYER_IDLE;
            animation["sprint"].layer = AA_LAYER_MOVE;
        }

        animation["fire"].layer = AA_LAYER_FIRE;
        animation["fire"].speed = animationScale;

        if (animation["zoom_fire"])
        {
            animation["zoom_idle"].speed = animationScale;
            animation["zoom_fire"].layer = AA_LAYER_FIRE;
            animation["zoom_fire"].speed = animationScale;
        }

        if (animation["reload"] != null) {                      
            animation["reload"].layer = AA_LAYER_MOVE;
            // Default of double speed; ActivateWeapon replaces it with a speed fitted to the
            // weapon's reload time.
            animation["reload"].speed = 2f * animationScale;
        }

		EventManager eventManager = EventManagerFactory.GetLocalPlayerEventManager();
        eventManager.AddListener<LocalEventWeaponSwitch>(OnLocalEventWeaponSwitch);
        eventManager.AddListener<LocalEventWeaponReload>(OnLocalEventWeaponReload);
        eventManager.AddListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);
        eventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
		eventManager.AddListener<LocalEventPlayerSpawned>(AfterLocalEventPlayerSpawned, true);
        eventManager.AddListener<EventDeath>(OnEventDeath);
        EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);
        EventManagerFactory.GetLocalPlayerEventManager().AddListener<EventAddAttachment>(OnEventAddAtachment);

        AttachmentManager attachmentManager = gameObject.GetComponent<AttachmentManager>();
        if (attachmentManager)
        {
            attachmentManager.Initialize();
        }
        // Starts hidden until a spawn or weapon-switch event activates this weapon type.
        this.Hide();
    }

    void Update()
    {
        if (characterAnimation != null)
        {
            if (activeMoveAnimation != string.Empty)
            {
                // Adding 0.8 and wrapping with Mathf.Repeat shifts the phase: walk time 0.5
                // becomes 0.3, and 0.1 becomes 0.9.
                float time = Mathf.Repeat(characterAnimation.GetNormalizedWalkTime() + 0.8f,1.0f); //hack: looping animation zig zag correction                                     
                if(this.IsMoving())
                {                                                         
                    // In degrees, LerpAngle takes the short way across the wrap: from 0.95 (342°)
                    // toward 0.05 (18°) it moves forward through 360 rather than back. At 60 fps,
                    // Time.deltaTime*10 is about 0.17, so each frame covers about a sixth of the
                    // gap.
                    time = Mathf.LerpAngle(loopingCycle * 360, time * 360, Time.deltaTime * 10f)/360f; //slerp the cycle
                    animation[activeMoveAnimation].normalizedTime = time;
                    loopingCycle = time;
                }
                else 
                {
                    // When standing still, the shifted walk time is applied directly, without
                    // smoothing, and loopingCycle is left unchanged.
                    animation[activeMoveAnimation].normalizedTime = time;
                }
            }
        }
    }

    void RefreshAnimations()
    {
        if (!animation["sprint"])
        {
            return; // precautionary, because the rifle animations are different
        }

        // The idle layer always follows the ironsight state, even while moving, because move clips
        // play on their own layer above it.
        animation.CrossFade(isAccuracyIronsight ? "zoom_idle" : "idle", 0.25f);

        if (this.IsMoving())
        {
            string nextAnimation = "move";
            float nextWeight = 1f;
            
            if(isSprinting)
            {
                nextAnimation = "sprint";
            }
            else if(isAccuracyIronsight) {
                // Walking in ironsight uses no move clip, leaving zoom_idle alone on the idle
                // layer.
                nextAnimation = string.Empty;                            
            }            
            
            // Blends run only when the clip changes, so repeated key events don't restart them:
            // the old clip fades to weight 0 and the new one to 1 over 0.25 s.
            if(nextAnimation != activeMoveAnimation)
            {
                if(activeMoveAnimation != string.Empty)
                {
                    animation.Blend(activeMoveAnimation, 0f, 0.25f);
                }
                if(nextAnimation != string.Empty)
                {                
                    animation.Blend(nextAnimation, nextWeight, 0.25f);
                }                
                activeMoveAnimation = nextAnimation;
            }
        }
        else
        {
            // When movement stops, the move-layer clip fades out and the name is cleared, so
            // Update stops setting its time.
            if(activeMoveAnimation != string.Empty)
            {
                animation.Blend(activeMoveAnimation, 0f, 0.25f);
                activeMoveAnimation = string.Empty;
            }
        }
    }

    void OnEventAddAtachment(EventAddAttachment eventData)
    {
        if (eventData.weaponType != weaponType)
            return;

        // The first matching entry wins; with no match, zoomOffset keeps its previous value.
        for (int i = 0; i < accuracyOffsets.Length; i++)
        {
            AccuracyOffset ao = accuracyOffsets[i];
            if (ao.attachmentType == eventData.attachmentType)
            {
                zoomOffset = ao.offset;
                break;
            }
        }
    }

    void OnEventDeath(EventDeath eventData)
    {
        // With characterAnimation null, Update skips the walk sync until the next spawn assigns it
        // again.
        this.characterAnimation = null;
        this.isAccuracyIronsight = false;
        this.isSprinting = false;

        if (!gameObject.active)
        {
            return;
        }

        Hide();
    }

    void OnLocalEventWeaponSwitch(LocalEventWeaponSwitch eventData)
    {
        if (eventData.weaponModel.weaponType != weaponType)
        {
            return;
        }

        if (eventData.activate)
        {
            ActivateWeapon(eventData.weaponModel);
        }
        else
        {
            DeactivateWeapon();
        }
    }

    void OnLocalEventWeaponReload(LocalEventWeaponReload eventData)
    {
    	if (eventData.weaponModel.weaponType != weaponType)
    	{
    		return;
    	}
    	Reload();       
    }

    void OnLocalEventWeaponFire(LocalEventWeaponFire eventData)
    {
    	if (eventData.weaponModel.weaponType != weaponType)
    	{
    		return;
    	}
    	Fire();
    }

    void OnEventPlayerAction(EventPlayerAction eventData)
    {

        if (eventData.actionId == EventPlayerAction.ActionTypes.Accuracy)
        {
            // Before activation the accuracy key is ignored, so the ironsight flag keeps the value
            // reset at spawn or death.
            if (!initialized)
            {
                return;
            }
            this.isAccuracyIronsight = eventData.isKeyDown;

	   		// iTween slides the local position over 0.2 s to the ironsight or the standard offset.
	   		iTween.MoveTo (gameObject, iTween.Hash (
				"position", this.isAccuracyIronsight ? this.zoomOffset : this.standardOffset, 
				"time", 0.2f,
				"isLocal", true));

        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.MoveForward)
        {
            moveForward = eventData.isKeyDown ? 1 : 0; 
        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.MoveBackward)
        {
            moveBackward = eventData.isKeyDown ? 1 : 0; 
        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.MoveLeft)
        {
            moveLeft = eventData.isKeyDown ? 1 : 0; 
        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.MoveRight)
        {
            moveRight = eventData.isKeyDown ? 1 : 0;
        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.Sprinting)
        {
            this.isSprinting = eventData.isKeyDown;
        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.Jump)
        {
            // Jump, crouch and any other action return here, so only accuracy, movement and sprint
            // reach RefreshAnimations.
            return;
        }
        else if (eventData.actionId == EventPlayerAction.ActionTypes.Crouching)
        {
            return;
        }
        else
        {
            return;           
        }
        RefreshAnimations();           
    }

    void OnEventGameplayOption(EventGameplayOption eventData)
    {
        // Camera-view changes are ignored until this weapon has been activated.
        if (!initialized)
        {
            return;
        }

        if (eventData.key == "CameraView")
        {
            if (eventData.value == FirstPersonCamera.PreferenceName)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    void AfterLocalEventPlayerSpawned(LocalEventPlayerSpawned eventData)
    {
        this.isAccuracyIronsight = false;
        this.isSprinting = false;
		
		        
    	// Expects the local player to have a current weapon at spawn time.
    	WeaponModel currentWeaponModel = PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon();
        if (currentWeaponModel.weaponType == weaponType)
        {
            ActivateWeapon(currentWeaponModel);
        }
        else
        {
            Hide();
        }
		Transform player = PhotonHelper.LocalPlayer.physicalPlayer;
		// The walk-cycle source is the CharacterAnimation on the first child of the player's
		// "Graphics" child.
		characterAnimation = player.FindChild ("Graphics").GetChild (0).GetComponent<CharacterAnimation>();	
		// Resets to the standard offset, undoing any ironsight position left from before death.
		transform.localPosition = standardOffset;		
    }

    protected void DeactivateWeapon()
    {
        // Stops a pending select coroutine, so a quick switch-out can't run RefreshAnimations
        // afterwards.
        StopAllCoroutines();
        // Outside first person there is nothing visible to animate, so only initialized is
        // cleared.
        if (shouldHide())
        {
            this.initialized = false;
            return;
        }
        StartCoroutine(DeactivateWeaponCoroutine());
    }

    IEnumerator DeactivateWeaponCoroutine()
    {
        animation.Stop("putaway"); // precautionary
        animation.Stop("select"); // precautionary
        animation.CrossFade("putaway", 0.1f);

        // Hides after a fixed one second, independent of the putaway speed set from the weapon's
        // deactivate time.
        yield return new WaitForSeconds(1f);

        Hide();
        this.initialized = false;
    }

    protected void ActivateWeapon(WeaponModel weaponModel)
    {
        this.initialized = true;
        if (animation["reload"] != null && weaponModel.GetReloadTime() > 0f)
        {
            // Example: a 2 s reload clip with a 1.5 s reload time gives speed 1.33, so the clip
            // ends when the reload does.
            animation["reload"].speed = animation["reload"].length / (weaponModel.GetReloadTime());
        }

        // Uses the same fit for select and putaway; these need nonzero activate and deactivate
        // times.
        animation["select"].speed = animation["select"].length / (weaponModel.GetActivateTime());
        animation["putaway"].speed = animation["putaway"].length / (weaponModel.GetDeactivateTime());

        // Animation control
        if (shouldHide())
        {
            // The speeds are already set, so they are ready if the view later changes to first
            // person.
            return;
        }
        
   		Show();                
        StopAllCoroutines();
        StartCoroutine(ActivateWeaponCoroutine());
        
        // isActive is set only here and never cleared, so the default attachments are sent on the
        // first visible activation only.
        if(! isActive)
        {
        	this.isActive = true;
        	//activate defaul attachments
        	Debug.Log ("Sending Event");	
			// Every weapon gets irons, plus one more by type: the sniper optic for sniper, the CCO red dot for M4A1,
			// machine gun and shotgun, and a silencer for the rest.
			new EventAddAttachment(PhotonHelper.LocalPlayerId,weaponType,AttachmentModel.AttachmentType.Irons);
			if(weaponType == WeaponModel.WeaponType.Sniper)
			{
				new EventAddAttachment(PhotonHelper.LocalPlayerId,weaponType,AttachmentModel.AttachmentType.OpticSniper);
			}
			else
			if(weaponType == WeaponModel.WeaponType.M4A1
			|| weaponType == WeaponModel.WeaponType.Machinegun
			|| weaponType == WeaponModel.WeaponType.Shotgun)			
			{
				new EventAddAttachment(PhotonHelper.LocalPlayerId,weaponType,AttachmentModel.AttachmentType.OpticCCO);
			}	
			else
			{
				new EventAddAttachment(PhotonHelper.LocalPlayerId,weaponType,AttachmentModel.AttachmentType.Silencer);
			}		
        }
    }

    IEnumerator ActivateWeaponCoroutine()
    {
        animation.Stop("putaway"); // precautionary
        animation.Stop("select"); // precautionary
        animation.CrossFade("select", 0.1f);				
        yield return new WaitForSeconds(1f); //need this, otherwise primes moving animation at the wrong time                
        // Once select has played, restores the idle or move state that matches the current keys.
        this.RefreshAnimations();
    }

    protected void Fire()
    {
        if (shouldHide())
        {
            return;
        }

        if (this.isAccuracyIronsight)
        {
            animation.Stop("zoom_fire");
            animation.Play("zoom_fire");
            // Resetting the weight to zero makes the blend ramp up from nothing over 0.05 s, to
            // 1.0 for melee or 0.1 otherwise.
            animation["zoom_fire"].weight = 0.0f;
            float zoomFireWeight = weaponType == WeaponModel.WeaponType.Melee ? 1.0f : 0.1f;
            animation.Blend("zoom_fire", zoomFireWeight, 0.05f);                   
        }
        else
        {
            animation.Stop("fire");            
            animation.CrossFade("fire", 0.05f); 
        }
    }

    protected void Reload()
    {
        if (shouldHide())
        {
            return;
        }
        // Reload sits on the move layer (set in Start), so it fades out the move clip there.
        animation.CrossFade("reload", 0.1f);        
    }

    protected void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    protected void Show()
    {
        gameObject.SetActiveRecursively(true);        
    }

    protected bool IsMoving()
    {        
        // Example: holding forward and backward gives 0, which counts as standing still; forward
        // plus left gives 1 and 1, which counts as moving.
        int moveDirections = this.moveForward - this.moveBackward;                
        int moveSides = this.moveLeft - this.moveRight;               
                       
        return moveDirections != 0 || moveSides != 0;
    }
}
