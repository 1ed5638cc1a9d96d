using UnityEngine;
using System.Collections;

/// <summary>
/// Muzzle flash for one player's weapon, or for the local player when no id was set.
/// </summary>
public class BulletFiredParticles : MonoBehaviour
{
    public Light muzzleflashLight;
    private int _lastFrameCount = 0;
    public int particleEmitCount = 1;
    public float lightIntensity = 2.0f;
    protected int playerId = -1;
	
	protected void SetPlayerId (int playerId)
	{
		this.playerId = playerId;
	}
	
    private void Start()
    {
        EventManager eventManager = null;
		
		if (playerId != -1)
		{
			eventManager = EventManagerFactory.GetEventManager (playerId);
		}
		else
		{
			eventManager = EventManagerFactory.GetLocalPlayerEventManager();
		}
		
        eventManager.AddListener<LocalEventWeaponFire>(OnEventPlayerFiredBullet);
    }
	
    private void OnEventPlayerFiredBullet(LocalEventWeaponFire e)
    {
        // Only run in relevant modes when it's active.
        if (!this.gameObject.active)
            return;

        // This function should only run once per frame.
        if (_lastFrameCount == Time.frameCount)
            return;
        _lastFrameCount = Time.frameCount;

        // If smart muzzle flash is attached, the muzzle flash effects are taken care of elsewhere.
        if (muzzleflashLight != null)
        {
            // These attachment slots suppress this flash, but only when a flash light is assigned.
            bool hasSmartMuzzleFlash = e.weaponModel.hasAttachment[(int)AttachmentModel.AttachmentType.Silencer] || e.weaponModel.hasAttachment[(int)AttachmentModel.AttachmentType.SilencerMP7] || e.weaponModel.hasAttachment[(int)AttachmentModel.AttachmentType.SilencerPistol];

            // If smart muzzle flash is attached, take no action here.
            if (hasSmartMuzzleFlash)
                return;
        }

        // Emit muzzle flash particles.
        particleEmitter.Emit(particleEmitCount);

        // Flash the muzzle flash light.
        if (muzzleflashLight && Camera.main.renderingPath == RenderingPath.DeferredLighting)
        {
            // Add muzzle flash time when the gun is rapid fire...
            StopAllCoroutines();
            StartCoroutine(MuzzleFlashRoutine());
        }
    }


    private IEnumerator MuzzleFlashRoutine()
    {
        muzzleflashLight.enabled = true;
        muzzleflashLight.intensity = this.lightIntensity;

        // Intensity falls linearly to zero over 0.1 seconds; e.g. halfway through it is half of
        // lightIntensity.
        float muzzleflashTime = 0.1f;
        while (muzzleflashTime > 0)
        {
            yield return 0;
            muzzleflashTime = Mathf.Max(0, muzzleflashTime - Time.deltaTime);
            muzzleflashLight.intensity = this.lightIntensity * (muzzleflashTime / 0.1f);
        }
        muzzleflashLight.enabled = false;
    }

    /// <summary>
    /// Keeps the light from staying on when disabled mid-fade.
    /// </summary>
    void OnDisable()
    {
        if (muzzleflashLight)
        {
            muzzleflashLight.enabled = false;
        }
    }
}
