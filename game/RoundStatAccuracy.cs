/*
 * Awards accuracy stats each round from hit counts and from shot counts derived from ammo syncs.
 * Counters reset on EventRoundStart. On EventRoundOver, each player with at least 10 shots gets a
 * hit ratio, very poor shooters are listed, and the best ratio above 0.4 is awarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatAccuracy : BaseRoundStat
{
    /// <summary>
    /// Last magazine count seen per player; shots are inferred from how far it drops between syncs.
    /// </summary>
    private Dictionary<int, int> oldMagazineAmmoRemaining;
    private Dictionary<int, int> bulletsShot;
    private Dictionary<int, int> bulletsHit;

    private Dictionary<int, float> accuracy;

    public RoundStatAccuracy(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        oldMagazineAmmoRemaining = new Dictionary<int, int>();
        bulletsShot = new Dictionary<int, int>();
        bulletsHit = new Dictionary<int, int>();
        accuracy = new Dictionary<int, float>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
        EventManagerFactory.GetEventManager().AddListener<EventSyncAmmo>(OnEventSyncAmmo);
    }

    //keep record of how many hits
    private void OnEventPlayerDamage(EventPlayerDamage e)
    {
        // Grenade and melee hits are not counted.
        if (e.weaponType == WeaponModel.WeaponType.Nade || e.weaponType == WeaponModel.WeaponType.Melee)
        {
            return;
        }

        if (!bulletsHit.ContainsKey(e.playerId))
        {
            bulletsHit.Add(e.playerId, 0);
        }
        bulletsHit[e.playerId]++;
    }

    //keep track of rounds
    private void OnEventRoundOver(EventRoundOver e)
    {
        // Update accuracy list
        foreach (int playerId in bulletsHit.Keys)
        {
            // Player left, ignore
            if (!bulletsShot.ContainsKey(playerId))
            {
                continue;
            }

            if (bulletsShot[playerId] < 10)
            {
                continue; //skip for players who shot a small amount of bullets
            }

            // Example: 12 hits from 40 shots gives 0.3.
            accuracy.Add(playerId, bulletsHit[playerId] / (float)bulletsShot[playerId]);

            // Below 5% on more than 60 shots is listed with its ratio, which GetString maps to
            // BrokenMouse; for example, 2 hits from 80 shots gives 0.025.
            if (accuracy[playerId] < 0.05F && bulletsShot[playerId] > 60)
            {
                roundStatManager.Add(playerId, RoundStatEnum.Accuracy, accuracy[playerId]);
            }
        }

        // Calculate best accuracy and deliver it
        float bestAccuracy;
        int playerIdWithBestAccuracy = RoundStatUtil.GetBestPlayer(accuracy, out bestAccuracy);

        // The best ratio must exceed 0.4, so it always maps to Skillfull in GetString.
        if (playerIdWithBestAccuracy != -1 && bestAccuracy > 0.4F)
        {
            roundStatManager.Add(playerIdWithBestAccuracy, RoundStatEnum.Accuracy, bestAccuracy);
        }
    }

    private void OnEventRoundStart(EventRoundStart e)
    {
        bulletsHit.Clear();
        bulletsShot.Clear();
        oldMagazineAmmoRemaining.Clear();

        accuracy.Clear();
    }

    private void OnEventSyncAmmo(EventSyncAmmo e)
    {
        // The first sync of a round only records a baseline and counts no shots.
        if (!bulletsShot.ContainsKey(e.playerId))
        {
            oldMagazineAmmoRemaining.Add(e.playerId, e.magazineAmmoRemaining);
            bulletsShot.Add(e.playerId, 0);
        }
        // Example: 30 then 24 counts 6 shots; a reload back to 30 gives a negative difference,
        // which is ignored, and 30 becomes the new baseline.
        int newBulletsShot = oldMagazineAmmoRemaining[e.playerId] - e.magazineAmmoRemaining;

        if (newBulletsShot > 0)
        {
            bulletsShot[e.playerId] += newBulletsShot;
        }

        oldMagazineAmmoRemaining[e.playerId] = e.magazineAmmoRemaining;
    }

    public override string GetString(object stat)
    {
        if ((float)stat > 0.2F)
        {
            return "Skillfull";
        }
        else
        {
            return "BrokenMouse";
        }
    }
}
