/*
 * Counts head-damage hits per attacker during a round, clearing them at each round start. At round
 * end the top player is reported only if they reached 6 hits, and the reported count later picks
 * the label shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatHeadShot : BaseRoundStat
{   
    /// <summary>
    /// Counts head hits, not head kills, so several hits on one victim all count.
    /// </summary>
    private Dictionary<int, int> headShotList; //id against # headshots
   
    public RoundStatHeadShot(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        headShotList = new Dictionary<int, int>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxHeadShots;
        int bestId = RoundStatUtil.GetBestPlayer(headShotList, out maxHeadShots);

        //Default --> 6
        if (bestId != -1 && maxHeadShots >= 6)
        {
            roundStatManager.Add(bestId, RoundStatEnum.HeadShot, maxHeadShots);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        headShotList.Clear();
    }

    void OnEventPlayerDamage(EventPlayerDamage e)
    {
        // Only the damage type is checked, so a head hit from any weapon counts, and attacker and
        // victim are not compared.
        if (e.damageType != EventPlayerDamage.DamageTypes.Head)
            return;

        if (!headShotList.ContainsKey(e.attackerId))
        {
            headShotList.Add(e.attackerId, 0);
        }

        ++headShotList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        // Reported values start at 6, so 6 to 15 head hits read HeadHunter and 16 or more read
        // Aimbot.
        if ((int)stat <= 15)
            return "HeadHunter";
        else
            return "Aimbot";
    }
}
