/*
 * Drives one player's weapon. It listens on that player's event manager for weapon switches,
 * player actions and ammo syncs, and turns them into firing, reloading, restocking and accuracy
 * changes on weaponModel. Fire_Coroutine spends magazine ammo, casts rays through FireBullet and
 * FireSingleBullet, adds recoil and waits one fire-rate interval per shot, while Update lowers
 * that recoil each frame. Reload_Coroutine ends in TransferAmmo, which moves rounds from reserve
 * to magazine. Actions are ignored until ActivateWeaponTimed sets weaponIsActive, and for the
 * local player, mismatched ammo or shot counts load the main menu scene.
 */
using UnityEngine;

using System;
using System.Collections;

public class BaseWeapon : MonoBehaviour
{
    /// <summary>
    /// Spread scale: the Slerp fraction in FireSingleBullet goes up to this times the combined
    /// accuracy divided by 100, so a combined accuracy of 50 allows a fraction up to 0.1.
    /// </summary>
    private readonly float ACCURACY_RANGE = 0.2f; 

    /// <summary>
    /// Start reads this to find the player and its event manager, so it has to be set before Start
    /// runs.
    /// </summary>
    protected int playerId = -1;
    protected Transform hitBoxesGroup;

    public AudioClip dryFireAudio;
    public AudioSource restockAmmoAudioSource;
	
    public WeaponModel.WeaponType weaponType;
    public WeaponModel weaponModel;

    public Transform weaponTarget;

    /// <summary>
    /// Keeps Fire_Coroutine's loop shooting; Fire(false), an empty magazine or a non-automatic
    /// weapon clears it, which ends the loop.
    /// </summary>
    private bool isFiring = false;
    private int dryFireCount;
    /// <summary>
    /// Gate for OnEventPlayerAction and OnEventSyncAmmo: set only after the activate delay, cleared
    /// at once by DeactivateWeapon.
    /// </summary>
    private bool weaponIsActive = false;
    /// <summary>
    /// Time.time before which the next shot may not fire; Fire_Coroutine waits for it on entry, so
    /// pressing fire again early cannot beat the fire rate.
    /// </summary>
    private float nextBulletFireTime;

    private bool isInAccuracyMode = false;
    private bool isSprinting = false;
    private bool isCrouching = false;

    protected void SetPlayerId(int playerId)
    {
        this.playerId = playerId;
    }

    /// <summary>
    /// Recent shot count for the local player: FireBullet adds one per call, Fire_Check_Coroutine
    /// subtracts one per tick, and a value above 2 loads the main menu.
    /// </summary>
    private int shotCheckFired = 0;
    /// <summary>
    /// Looks up the owning player's hit boxes, subscribes to that player's events, and shows this
    /// weapon only if it is the one currently selected. A missing player leaves it hidden.
    /// </summary>
    protected virtual void Start()
    {
        NetworkPlayer player = PhotonHelper.GetPlayer(playerId);
        if (player != null && player.physicalPlayer != null)
        {
            hitBoxesGroup = player.physicalPlayer.Find("HitBoxes");
        }

        // The listeners are added even when the player lookup failed, since only the player id is
        // needed for the event manager.
        EventManager em = EventManagerFactory.GetEventManager(playerId);
        em.AddListener<LocalEventWeaponSwitch>(OnLocalEventWeaponSwitch);
        em.AddListener<EventPlayerAction>(OnEventPlayerAction);
        em.AddListener<EventSyncAmmo>(OnEventSyncAmmo);

        // Is this weapon the weapon that the player's weapon manager has currently selected?
        WeaponModel currentWeapon = player != null ? player.GetWeaponManager().GetCurrentWeapon() : null;
        if (currentWeapon != null && currentWeapon.weaponType == this.weaponType)
        {
            gameObject.SetActive(true);

            // The manager's current model is taken before ActivateWeapon, which reads its recoil
            // and activate time.
            this.weaponModel = currentWeapon;
            ActivateWeapon();
        }
        else
        {
            gameObject.SetActive(false);    // Turn off this weapon
        }
    }

    /// <summary>
    /// Calls Start, most handlers and Update once each, discarding every exception, then starts
    /// Fire_Coroutine, which exits at once when weaponModel is null.
    /// </summary>
    public void Init()
    {

        try
        {
            this.Start();
        }
        catch { }

        try
        {
            this.ProcessPlayerHit(new RaycastHit());
        }
        catch { }

        try
        {
            this.FireBullet();
        }
        catch { }

        try
        {
            this.FireSingleBullet();
        }
        catch { }

        try
        {
            this.Reload();
        }
        catch { }

        try
        {
            this.Reload_Coroutine();
        }
        catch { }

        try
        {
            this.Fire(false);
        }
        catch { }

        try
        {
            this.OnEventPlayerAction(null);
        }
        catch { }

        try
        {
            this.ActivateWeapon();
        }
        catch { }

        try
        {
            this.RestockAmmo();
        }
        catch { }

        try
        {
            this.OnEventSyncAmmo(null);
        }
        catch { }

        try
        {
            this.GetBulletVector(Vector3.one);
        }
        catch { }

        try
        {
            this.Update();
        }
        catch { }

        this.StartCoroutine(this.Fire_Coroutine());
    }

    protected void OnLocalEventWeaponSwitch(LocalEventWeaponSwitch e)
    {
        // Reset on every switch event, whichever weapon it names, so the shot-rate count starts
        // again from zero.
        this.shotCheckFired = 0;
        // Is this weapon the one being selected?
        if (e.weaponModel.weaponType != this.weaponType)
            return;

        if (e.activate)
        {
            // Stops a pending DeactivateWeapon, so switching back within the deactivate time
            // does not hide the weapon just drawn.
            StopAllCoroutines();
            this.gameObject.SetActive(true);
            // Restarted here because StopAllCoroutines above also stopped any earlier check loop.
            this.StartCoroutine(Fire_Check_Coroutine());
            weaponModel = e.weaponModel;
            ActivateWeapon();
        }
        else
        {
            // Stopping Reload_Coroutine here means a reload cut short by the switch never reaches
            // TransferAmmo; DeactivateWeapon then clears isReloading.
            StopAllCoroutines();
            if (this.gameObject.activeSelf)
            {
                StartCoroutine(DeactivateWeapon());
            }
        }
    }

    protected void OnEventPlayerAction(EventPlayerAction e)
    {
        // Input that arrives before the activate delay has passed, or after deactivation has
        // begun, is dropped.
        if (!weaponIsActive)
        {
            return;
        }

        switch (e.actionId)
        {
            case EventPlayerAction.ActionTypes.Shooting:
                {
                    Fire(e.isKeyDown);
                    break;
                }
            case EventPlayerAction.ActionTypes.Reloading:
                {
                    Reload();
                    break;
                }
            case EventPlayerAction.ActionTypes.RestockAmmo:
                {
                    RestockAmmo();
                    break;
                }
            case EventPlayerAction.ActionTypes.Accuracy:
                {
                    isInAccuracyMode = e.isKeyDown;
                    break;
                }
            case EventPlayerAction.ActionTypes.Sprinting:
                {
                    // Raises dynamic accuracy to at least 50 on both press and release without
                    // lowering a higher value; while sprinting, Update recovers nothing unless
                    // accuracy mode is on.
                    float sprintRecoil = 50f;
                    weaponModel.SetDynamicAccuracy(Mathf.Max(weaponModel.GetDynamicAccuracy(), sprintRecoil));
                    isSprinting = e.isKeyDown;
                    break;
                }
            case EventPlayerAction.ActionTypes.Crouching:
                {
                    isCrouching = e.isKeyDown;
                    break;
                }
            case EventPlayerAction.ActionTypes.Jump:
                {
                    // Same floor as sprinting: a value of 20 becomes 50, while 70 stays 70.
                    float jumpRecoil = 50f;
                    weaponModel.SetDynamicAccuracy(Mathf.Max(weaponModel.GetDynamicAccuracy(), jumpRecoil));
                    break;
                }
        }
    }

    private void OnEventSyncAmmo(EventSyncAmmo e)
    {
        if (!weaponIsActive)
        {
            return;
        }

        if (e.playerId == PhotonHelper.LocalPlayerId)
        {
            // This is YOUR ammo... you shouldn't be syncing it, that's your job.
            return;
        }

        weaponModel.SetMagazineAmmoRemaining(e.magazineAmmoRemaining);
    }

    protected void ActivateWeapon()
    {
        // Apply some recoil to the weapon when it's selected.
        weaponModel.SetDynamicAccuracy(weaponModel.GetRecoil() * 5f);

        // Actions stay ignored until this timer finishes.
        StartCoroutine(ActivateWeaponTimed());
    }

    protected IEnumerator ActivateWeaponTimed()
    {
        yield return new WaitForSeconds(weaponModel.GetActivateTime());
        weaponIsActive = true;		
    }

    protected IEnumerator DeactivateWeapon()
    {
        // Cleared before the wait so actions stop at once, while the weapon stays visible for the
        // deactivate time.
        weaponIsActive = false;
        if (isFiring)
        {
            // Fire(false) stops Fire_Coroutine by name and clears isFiring.
            Fire(false);
        }
        // The interrupted reload is abandoned without moving any ammo.
        weaponModel.isReloading = false;
        yield return new WaitForSeconds(weaponModel.GetDeactivateTime());
        this.gameObject.SetActive(false);
    }

    protected void Fire(bool keyDown)
    {
        // If the player pressed their fire button, then start shooting!
        if (keyDown)
        {
            // If we have ammo in the magazine, then start firing!
            if (!isFiring)
            {
                // The local player cannot start firing mid-reload; for other players the shot wins
                // and StopReloadCoroutineEarly first moves the ammo into the magazine.
                if (PhotonHelper.LocalPlayerId != playerId || !weaponModel.isReloading)
                {

                    if (weaponModel.isReloading)
                    {
                        StopReloadCoroutineEarly();
                    }

                    if (weaponModel.GetMagazineAmmoRemaining() > 0)
                    {

                        if (playerId == PhotonHelper.LocalPlayerId)
                        {
                            // The magazine count is captured before this shot spends a round.
                            new EventSyncAmmo(playerId, weaponModel.GetMagazineAmmoRemaining());
                        }
                        // Started by name so the release branch can stop it with
                        // StopCoroutine(string); Unity runs it up to its first yield at once, so
                        // isFiring is already true when this returns.
                        StartCoroutine("Fire_Coroutine");
                    }
                    else if (weaponModel.GetReserveAmmoRemaining() > 0)
                    {
                        Reload();
                    }
                    // There is no ammo left, play the dryfire sound.
                    else
                    {
                        DryFire();
                    }
                }
            }
        }
        // The player has let go of the fire button...
        else
            if (isFiring)
            {
                this.StopCoroutine("Fire_Coroutine");
                isFiring = false;
            }
    }

    protected virtual void Reload()
    {
        // No reload while firing, with an empty reserve, or with a full magazine (30 of 30 returns
        // below).
        if (isFiring || (weaponModel.GetReserveAmmoRemaining() <= 0))
        {
            return;
        }
        if (weaponModel.GetMagazineAmmoRemaining() == weaponModel.GetMagazineAmmoCapacity())
        {
            return;
        }
        // Guards against starting a second Reload_Coroutine while one is still waiting.
        if (!weaponModel.isReloading)
        {
            weaponModel.isReloading = true;
            new LocalEventWeaponReload(playerId, weaponModel);

            StartCoroutine("Reload_Coroutine"); // by name, so StopReloadCoroutineEarly can stop it
        }
    }

    public void RestockAmmo()
    {
        // The reserve grows by the restock quantity, clamped to capacity: 80 + 60 with capacity
        // 120 gives 120, and at 120 nothing changes, so no sound plays.
        int oldCount = weaponModel.GetReserveAmmoRemaining();
        weaponModel.SetReserveAmmoRemaining(
            Mathf.Min(weaponModel.GetReserveAmmoRemaining() + weaponModel.GetRestockQuantity(), weaponModel.GetReserveAmmoCapacity()));

        // Only play the sound effect if we actually get access to ammo
        if (weaponModel.GetReserveAmmoRemaining() != oldCount)
        {
            this.restockAmmoAudioSource.Play();
        }
    }

    protected IEnumerator Fire_Coroutine()
    {
        // With no model, it exits without setting isFiring.
        if (weaponModel == null) yield break;
        isFiring = true;
        // Waits out the rest of the previous shot's interval.
        if (Time.time < nextBulletFireTime)
        {
            yield return new WaitForSeconds(nextBulletFireTime - Time.time);
        }

        while (isFiring)
        {
            if (weaponModel.GetMagazineAmmoRemaining() > 0)
            {
                float bulletDelay = 0.0f;
                try
                {
                    // For the local player, a magazine above 300 loads the main menu.
                    if (weaponModel.GetMagazineAmmoRemaining() > 300 && this.playerId == PhotonHelper.LocalPlayerId)
                    {
                        Application.LoadLevel("MainMenu_NGUI");
                    }
                    int curr_weaponModel_magazine_ammo = weaponModel.GetMagazineAmmoRemaining();

                    // The count is read back after the decrement; if it did not drop, the local
                    // player is sent to the main menu.
                    weaponModel.SetMagazineAmmoRemaining(weaponModel.GetMagazineAmmoRemaining() - 1);
                    if (curr_weaponModel_magazine_ammo <= weaponModel.GetMagazineAmmoRemaining() && this.playerId == PhotonHelper.LocalPlayerId)
                    {
                        Application.LoadLevel("MainMenu_NGUI");
                    }
                    //				Fire weapon...
                    FireBullet();

                    // Recoil grows by the model's accuracy cost on each shot, and the next shot
                    // waits 1/fireRate seconds, so a fire rate of 10 gives 0.1 s.
                    float recoilCost = weaponModel.GetAccuracyCost(isInAccuracyMode);
                    weaponModel.SetDynamicAccuracy(weaponModel.GetDynamicAccuracy() + recoilCost);
//					Apply recoil cost to weaponmodel accuracy
                    bulletDelay = 1.0f / weaponModel.GetFireRate();
                    nextBulletFireTime = Time.time + bulletDelay;
                }
                catch (Exception e)
                {
					Debug.Log(e.GetType().ToString());
                    //This is done to catch any exception thrown and potentially leading to a force close.
                    if (this.playerId == PhotonHelper.LocalPlayerId) //only effective if the exception is thrown when this player is the local client.
                    {
                        Application.LoadLevel("MainMenu_NGUI");
                    }
                }
                // If the try block threw, bulletDelay is still 0, so the loop goes round again
                // with no added delay.
                yield return new WaitForSeconds(bulletDelay);
            }
            else
            {
                // An empty magazine ends the loop and then reloads if reserve ammo remains, else
                // plays the dry fire sound.
                this.isFiring = false;
                if (weaponModel.GetReserveAmmoRemaining() > 0)
                {
                    Reload();
                }
                else
                {
                    DryFire();
                }
            }
            // Non-automatic weapons fire one shot per press.
            if (!weaponModel.GetIsAutomatic())
            {
                this.isFiring = false;
            }
        }
    }


    protected IEnumerator Fire_Check_Coroutine()
    {
		// Only the local player's weapon runs this check.
		if (this.playerId != PhotonHelper.LocalPlayerId) {
			yield break;
		}
        while (true)
        {
            // Drains one shot per tick of 1/(fireRate*1.1) seconds; at fire rate 10 a tick is
            // about 0.091 s, so sustained firing faster than about 11 shots per second pushes the
            // count past 2.
            shotCheckFired = Math.Max(0, shotCheckFired-1);

            if (shotCheckFired > 2) {
				Application.LoadLevel("MainMenu_NGUI");
			}

            if (weaponModel == null) { yield break; }
            //checks whether the number of bullets fired per second excess the weapon's fire rate multiplied by 1.1, then, if the condition is met, return back to MainMenu.
            yield return new WaitForSeconds(1f / weaponModel.GetFireRate() / 1.1f);
        }

    }

    protected void DryFire()
    {
        if (this.dryFireAudio != null)
        {
            AudioSource.PlayClipAtPoint(this.dryFireAudio, this.transform.position, 1f);
        }
        dryFireCount++;
    }

    protected IEnumerator Reload_Coroutine()
    {
        weaponModel.isReloading = true;
        // Ammo moves only after the full reload time; StopReloadCoroutineEarly is the path that
        // stops this and still transfers.
        yield return new WaitForSeconds(weaponModel.GetReloadTime());
        TransferAmmo();
    }

    protected void StopReloadCoroutineEarly()
    {
        StopCoroutine("Reload_Coroutine");
        TransferAmmo();
    }

    protected void TransferAmmo()
    {
        dryFireCount = 0;
        //Get difference between magazien ammo capacity and magazine ammo remaining, and check to see if we have enough in reserve to fill the magazine.
        int magazineRemainder = weaponModel.GetMagazineAmmoCapacity() - weaponModel.GetMagazineAmmoRemaining();
        magazineRemainder = Mathf.Min(magazineRemainder, weaponModel.GetReserveAmmoRemaining());

        // Each step recomputes the expected value and compares it after the setter; for the local
        // player, any mismatch loads the main menu.
        if (magazineRemainder > weaponModel.GetMagazineAmmoCapacity() && playerId == PhotonHelper.LocalPlayerId)
        {
            Application.LoadLevel("MainMenu_NGUI");
        }

        //Remove magazineRemainder from reserve ammo
        int t_count_reserve_ammo_Remaining = weaponModel.GetReserveAmmoRemaining() - magazineRemainder;
        weaponModel.SetReserveAmmoRemaining(weaponModel.GetReserveAmmoRemaining() - magazineRemainder);
        if (t_count_reserve_ammo_Remaining != weaponModel.GetReserveAmmoRemaining() && playerId == PhotonHelper.LocalPlayerId)
        {
            Application.LoadLevel("MainMenu_NGUI");
        }

        //Add it to the magazine ammo remaining.
        int t_count_mag_ammo_remaining = weaponModel.GetMagazineAmmoRemaining() + magazineRemainder;
        weaponModel.SetMagazineAmmoRemaining(weaponModel.GetMagazineAmmoRemaining() + magazineRemainder);
        if (t_count_mag_ammo_remaining != weaponModel.GetMagazineAmmoRemaining() && playerId == PhotonHelper.LocalPlayerId)
        {
            Application.LoadLevel("MainMenu_NGUI");
        }

        weaponModel.isReloading = false;
    }

    protected virtual void FireBullet()
    {
        // Each projectile is a separate ray with its own spread, but shotCheckFired grows only
        // once per call.
        for (int i = 0; i < weaponModel.GetProjectilesPerShot(); ++i)
        {
            FireSingleBullet();
        }

        if (playerId == PhotonHelper.LocalPlayerId)
        {
            shotCheckFired += 1;
        }
    }

    protected virtual void FireSingleBullet()
    {
        Vector3 targetPoint = Vector3.zero;

        float accuracy = weaponModel.GetCombinedAccuracy(isInAccuracyMode) / 100f;
        // Slerp from zero toward a random unit vector gives an offset in a random direction whose
        // length is the random fraction, at most ACCURACY_RANGE times accuracy.
        Vector3 accuracyVector = Vector3.Slerp(Vector3.zero, UnityEngine.Random.onUnitSphere, UnityEngine.Random.Range(0f, ACCURACY_RANGE * accuracy));

        // Other players' hit boxes are switched on only around this ray cast and switched off
        // afterwards.
        HitBoxManager.TurnOnAllExcept(playerId);
        Vector3 bulletVector = GetBulletVector(accuracyVector);

        // fire bullet...
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(weaponTarget.position, bulletVector, out hit, 500))
        {
            targetPoint = hit.point;

            // Only the local player's shots apply damage; other copies only report the impact.
            if (playerId == PhotonHelper.LocalPlayer.playerId && hit.collider.gameObject.tag == "Player")
            {
                ProcessPlayerHit(hit);
            }
        }
        else
        {
            // A miss still reports an end point 100 units along the ray.
            targetPoint = weaponTarget.position + bulletVector * 100f;
        }
        HitBoxManager.TurnOffAll();

        // Raised for hits and misses alike; listeners check hit.collider for null to tell them
        // apart.
        new LocalEventWeaponFire(playerId, weaponModel, weaponTarget.position, targetPoint, hit);
    }

    protected Vector3 GetBulletVector(Vector3 accuracy)
    {
        // Determine direction
        Vector3 bulletVector = Vector3.forward;
        // If it's a first person camera
        if (playerId != PhotonHelper.LocalPlayer.playerId || GuiGameplayOptionsTab.cameraView == FirstPersonCamera.PreferenceName)
        {
            // Simply use the weapon's forward direction.
            bulletVector = weaponTarget.forward;
        }
        // Else, it's a third person camera
        else
        {
            // We need the raycast to hit the object where the player is looking
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 1000))
            {
                bulletVector = hit.point - weaponTarget.position;
                bulletVector.Normalize();
            }
            // Otherwise, if we didn't hit an object with our raycast, we need to calculate a proper bulletVector using a reasonably long distance
            else
            {
                Vector3 pointInSpace = Camera.main.transform.position + Camera.main.transform.forward * 50f;
                bulletVector = pointInSpace - weaponTarget.position;
                bulletVector.Normalize();
            }
        }
        // The spread offset is added to the unit direction without renormalising it.
        bulletVector = bulletVector + accuracy;

        return bulletVector;
    }

    private void ProcessPlayerHit(RaycastHit hit)
    {
        // Skip dealing damage when we're out of the play-mode.
        if (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.InProgress)
        {
            return;
        }

        HitBox hitBox = hit.collider.gameObject.GetComponent(typeof(HitBox)) as HitBox;
        // Check if a HitBox script is attached to the Bullet socket so that it doesn't try to evaluate nonexisting HitBoxes and destroy it
        if (!hitBox)
        {
            return;
        }

        int hitPlayerId = hitBox.GetPlayerId();

        // Hits on the shooter's own hit boxes are ignored.
        if (hitPlayerId == playerId)
            return;

        // A hit box type not handled below leaves 0 damage of type Body.
        int damage = 0;
        EventPlayerDamage.DamageTypes damageType = EventPlayerDamage.DamageTypes.Body;

        switch (hitBox.hitBoxType)
        {
            case HitBox.HitBoxType.Head:
                damageType = EventPlayerDamage.DamageTypes.Head;
                damage = weaponModel.GetDamageHead();
                break;
            case HitBox.HitBoxType.Body:
                damageType = EventPlayerDamage.DamageTypes.Body;
                damage = weaponModel.GetDamageBody();
                break;
            case HitBox.HitBoxType.Arms:
                damageType = EventPlayerDamage.DamageTypes.Arms;
                damage = weaponModel.GetDamageLimb();
                break;
            case HitBox.HitBoxType.Legs:
                damageType = EventPlayerDamage.DamageTypes.Legs;
                damage = weaponModel.GetDamageLimb();
                break;
        }

        NetworkPlayer hitPlayer = PhotonHelper.GetPlayer(hitPlayerId);
        NetworkPlayer localPPlayer = PhotonHelper.LocalPlayer;

        // If all else was successful then send an event about bullet hit.
        if ((hitPlayer != null) && (hitPlayer.playerId != localPPlayer.playerId))
        {
            new EventPlayerDamage(damage, hitPlayerId, playerId, damageType, weaponType);
        }
    }

    private void Update()
    {

        // Accuracy recovery rate.
        float recoilRecoveryRate = 80.0f;
        if (isInAccuracyMode)
            recoilRecoveryRate = 160.0f;
        else if (isSprinting)
            recoilRecoveryRate = 0.0f;

        if (isCrouching)
            recoilRecoveryRate *= 2;

        weaponModel.SetDynamicAccuracy(Mathf.Max(weaponModel.GetDynamicAccuracy() - (Time.deltaTime * recoilRecoveryRate), 0.0f));
    }

}
