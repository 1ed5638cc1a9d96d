/*
 * Animates the first-person gun model for one weapon type in response to local player events.
 * Start sets speeds, registers listeners, initializes optional AttachmentManager and WeaponOffsets
 * components, and hides the object. Activation stores the WeaponModel and fits clip speeds to its
 * timings. Show refreshes attachments and offsets with that model, then select plays with idle
 * queued after it. Fire, reload, accuracy and sprint then play clips. Accuracy, sprint and
 * deactivation read the stored model, so they depend on an earlier activation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This script is responsible for animating the gun.
/// This doesn't take into account the movement animations.
/// 
/// Unique gun animations would need to be created for:
/// idle, select, putaway, fire, zoom_fire, reload -- 
/// animation names are "select", "putaway", etc.
/// </summary>
public class FirstPersonHud : MonoBehaviour
{
    public WeaponModel.WeaponType weaponType;
	
	public float animationScale = 1f;	
    
	private WeaponModel weaponModel;
    private bool zoom;
    private AttachmentManager attachmentManager;
	private WeaponOffsets weaponOffsets;
    
    protected bool shouldHide()
    {
        return GuiGameplayOptionsTab.cameraView != FirstPersonCamera.PreferenceName;
    }
    
    void Start()
    {
        animation["idle"].speed = animationScale;        
        animation["fire"].speed = animationScale;
        if (animation["zoom_fire"])
        {
            animation["zoom_idle"].speed = animationScale;
            animation["zoom_fire"].speed = animationScale;  
            
      	    //this should supercede the layering of the reload
      	    animation["zoom_fire"].layer = 2;
        }


		EventManager eventManager = EventManagerFactory.GetLocalPlayerEventManager();	
        eventManager.AddListener<LocalEventWeaponSwitch>(OnLocalEventWeaponSwitch);
		eventManager.AddListener<LocalEventPlayerSpawned>(AfterLocalEventPlayerSpawned, true);
        eventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
        eventManager.AddListener<LocalEventWeaponReload>(OnLocalEventWeaponReload);
        eventManager.AddListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);
        eventManager.AddListener<EventDeath>(OnEventDeath);
        EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);

        attachmentManager = gameObject.GetComponent<AttachmentManager>();
        if (attachmentManager)
        {
            attachmentManager.Initialize();
        }
        weaponOffsets = gameObject.GetComponent<WeaponOffsets>();
        if (weaponOffsets)
        {
            weaponOffsets.Initialize();
        }
        Hide();
    }
    
    bool ShouldHide() {
    	return (GuiGameplayOptionsTab.cameraView != FirstPersonCamera.PreferenceName);
    }
    
    void Hide()
    {  	
		gameObject.SetActiveRecursively(false);
    }
    
   
	void Show()
	{
        gameObject.SetActiveRecursively(true);

        if (attachmentManager)
        {
            attachmentManager.Refresh(weaponModel);
        }
        if (weaponOffsets)
        {
            weaponOffsets.Refresh(weaponModel);
        }
    }	

    void ActivateWeapon(WeaponModel weaponModel)
    {
    	this.weaponModel = weaponModel;
		
        if (animation["reload"] != null && weaponModel.GetReloadTime() > 0f)
        {
            animation["reload"].speed = animation["reload"].length / (weaponModel.GetReloadTime());
        }

        // Example: a 0.5 s select clip with a 1 s activate time gives speed 0.5, so select spans
        // the whole second.
        animation["select"].speed = animation["select"].length / (weaponModel.GetActivateTime());
        animation["putaway"].speed = animation["putaway"].length / (weaponModel.GetDeactivateTime());

        // Animation control

        StopAllCoroutines();
        if (ShouldHide())
        {
            return;
        }

		Show();
        animation.Stop("putaway"); // precautionary
        animation.Stop("select"); // precautionary
        animation.CrossFade("select", 0.1f);
        // Idle is queued to start only after select finishes.
        animation.CrossFadeQueued("idle", 0.1f);
    }

    void DeactivateWeapon()
    {
        // A putaway already pending starts over.
        StopAllCoroutines();
        if (shouldHide())
        {
            return;
        }

        StartCoroutine(DeactivateWeaponCoroutine());
    }

    IEnumerator DeactivateWeaponCoroutine()
    {
        animation.Stop("putaway"); // precautionary
        animation.Stop("select"); // precautionary
        animation.CrossFade("putaway", 0.1f);

        // The wait follows the weapon's deactivate time, matching the putaway speed set in
        // ActivateWeapon.
        yield return new WaitForSeconds(weaponModel.GetDeactivateTime());

        Hide();
    }

    void OnEventDeath(EventDeath eventData)
    {
        // Zoom is cleared so that the next fire after respawn uses the plain fire clip.
        zoom = false;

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

    void AfterLocalEventPlayerSpawned(LocalEventPlayerSpawned eventData)
    {
    	WeaponModel currentWeaponModel = PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon();
        if (currentWeaponModel.weaponType == weaponType)
        {   	   
            ActivateWeapon(currentWeaponModel);
        }
        else
        {
            Hide();
        }
    }

    void OnEventPlayerAction(EventPlayerAction eventData)
    {
        if (!gameObject.active)
        {
            return;
        }

        switch (eventData.actionId)
        {
            case EventPlayerAction.ActionTypes.Accuracy:
                zoom = eventData.isKeyDown;

                // While reloading, the idle change is skipped so reload isn't cut off; zoom is
                // still recorded for firing.
                if (!weaponModel.isReloading)
                {
                    	animation.CrossFade(eventData.isKeyDown ? "zoom_idle" :"idle", 0.1f);
                }

                break;
            case EventPlayerAction.ActionTypes.Sprinting:
                if (!weaponModel.isReloading)
                {
                    animation.CrossFade(eventData.isKeyDown ? "sprint" : "idle", 0.25f);
                }
                else
                {
                    ClearAnimationQueue();
                    animation.CrossFadeQueued(eventData.isKeyDown ? "sprint" : "idle", 0.5f);
                }

                break;
        }
    }

    void ClearAnimationQueue()
    {
        // If reload isn't playing, the queue is left as it is.
        if (animation.IsPlaying("reload"))
        {
            // Example: a reload at 0.6 resumes from 0.6 after the stop instead of restarting from
            // 0.
            float normalizedTime = animation["reload"].normalizedTime;
            animation.Stop();
            animation.Play("reload");
            animation["reload"].normalizedTime = normalizedTime;
        }
    }

    void OnLocalEventWeaponReload(LocalEventWeaponReload eventData)
    {
        // Only the reloading weapon's model plays the reload.
        if (eventData.weaponModel.weaponType != weaponType)
        {
            return;
        }
        animation.CrossFade("reload");
        // Returns to idle once reload completes.
        animation.CrossFadeQueued("idle", 0.1f);
    }


    void OnLocalEventWeaponFire(LocalEventWeaponFire eventData)
    {
    	// Only play effect if is current weapon
    	if (eventData.weaponModel.weaponType != weaponType) 
    	{
    		return;
    	}
    	
        if (shouldHide())
        {
            return;
        }

        // Zoomed fire blends zoom_fire to weight 0.25 over 0.05 s on top of zoom_idle. Unzoomed
        // fire restarts fire from the beginning and queues idle after it.
        if (zoom)
        {
            animation.Stop("zoom_fire");
            animation.Blend("zoom_fire", 0.25f, 0.05f);
        }
        else
        {
            animation.Stop("fire");
            animation.Play("fire");
            animation.CrossFadeQueued("idle");
        }
    }

    void OnEventGameplayOption(EventGameplayOption eventData)
    {
        // Each link (player, weapon manager, current weapon) is checked first, so option changes
        // before spawn or for other weapon types do nothing.
        NetworkPlayer localPlayer = PhotonHelper.LocalPlayer;
        if (localPlayer == null)
        {
            return;
        }
        WeaponManager weaponManager = localPlayer.GetWeaponManager();
        if (weaponManager == null)
        {
            return;
        }
        WeaponModel weaponModel = weaponManager.GetCurrentWeapon();

        if (weaponModel == null || weaponModel.weaponType != weaponType)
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
}
