/*
 * Counts deaths with the melee damage type per attacker and clears the counts at round start. At
 * round over it sends the unique top melee killer with their count, where 1 reads KnifeExpert and
 * 2 or more reads Butcher. A tie for the top count gives no entry, because GetBestPlayer returns
 * -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatMelee : BaseRoundStat
{
    public Dictionary<int, int> meleeList;

    public RoundStatMelee(RoundStatManager roundStatManager) :
    base(roundStatManager)
    {
        meleeList = new Dictionary<int, int>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxKills;
        int bestId = RoundStatUtil.GetBestPlayer(meleeList, out maxKills);

        //Default --> 1
        if (bestId != -1 && maxKills >= 1)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Melee, maxKills);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        meleeList.Clear();
    }

    void OnEventDeath(EventDeath e)
    {
        // Filters on damage type, not weapon type, so any death reported as melee damage counts.
        if (e.damageType != EventPlayerDamage.DamageTypes.Melee)
            return;

        if (!meleeList.ContainsKey(e.attackerId))
        {
            meleeList.Add(e.attackerId, 0);
        }

        ++meleeList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        if ((int)stat == 1)
            return "KnifeExpert";
        else
            return "Butcher";
    }
}
