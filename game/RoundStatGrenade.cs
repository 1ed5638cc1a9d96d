/*
 * Tracks grenade kills per attacker and the victim of the round's first kill when that kill was by
 * grenade. At round over it sends the unique top grenade killer with their count, where 1 reads
 * NadeThrower and 2 or more reads Nuker. It separately sends the first grenade victim with value
 * 0, which reads NadeCatcher. Round start resets the map, the first-kill flag and the victim id.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Grenade : Kill people with nade
/// First kill of the round by nade : NadeCatcher (victim)
/// 1 kill : NadeThrower
/// 2+ kills : Nuker
/// </summary>
public class RoundStatGrenade : BaseRoundStat
{   
    public Dictionary<int, int> grenadeKillList;
    /// <summary>
    /// Set by the first non-suicide death of the round of any damage type, so a later grenade kill
    /// can never make its victim the NadeCatcher.
    /// </summary>
    public bool firstKillHasHappened;
    public bool isNaded;
    public int firstKilledId;
    
    public RoundStatGrenade(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        grenadeKillList = new Dictionary<int, int>();
        firstKillHasHappened = false;
        firstKilledId = -1;

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxKills;
        int bestId = RoundStatUtil.GetBestPlayer(grenadeKillList, out maxKills);

        //Default -- > 1
        if (bestId != -1 && maxKills >= 1)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Grenade, maxKills);
        }

        // Example: if the first kill was a rifle kill, firstKilledId stays -1 and no NadeCatcher
        // entry is added even though the flag is set.
        if(firstKillHasHappened && firstKilledId != -1)
        {
            roundStatManager.Add(firstKilledId, RoundStatEnum.Grenade, 0);
        }

        
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        grenadeKillList.Clear();
        firstKilledId = -1;
        firstKillHasHappened = false;
    }

    void OnEventDeath(EventDeath e)
    {
        // Suicides and team swaps are not kills.
        if (e.attackerId == e.victimId)
            return;

        // Only the first kill of the round is considered for the victim entry, whatever its
        // damage type.
        if(!firstKillHasHappened)
        {
            firstKillHasHappened = true;
            if (e.damageType == EventPlayerDamage.DamageTypes.Nade)
            {
                firstKilledId = e.victimId;
            }
        }

        if (e.damageType != EventPlayerDamage.DamageTypes.Nade)
            return;

        if (!grenadeKillList.ContainsKey(e.attackerId))
        {
            grenadeKillList.Add(e.attackerId, 0);
        }

        ++grenadeKillList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        if ((int)stat == 0)
        {
            return "NadeCatcher";
        }
        else if ((int)stat == 1)
        {
            return "NadeThrower";
        }
        else
        {
            return "Nuker";
        }
    }
}
