using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts headshot kills per attacker. The top scorer is announced at round end if they reach 2
/// kills.
/// </summary>
public class RoundStatSharpShooter : BaseRoundStat
{
    public Dictionary<int, int> killList;

    public RoundStatSharpShooter(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        killList = new Dictionary<int, int>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxKills;
        int bestId = RoundStatUtil.GetBestPlayer(killList, out maxKills);

        //Default --> 2
        if (bestId != -1 && maxKills >= 2)
        {
            roundStatManager.Add(bestId, RoundStatEnum.SharpShooter, maxKills);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        killList.Clear();
    }

    void OnEventDeath(EventDeath e)
    {
        // A kill counts only if the killing damage was to the head and came from a real weapon.
        // Melee and the Count and None weapon types are excluded.
        if (e.damageType != EventPlayerDamage.DamageTypes.Head ||
            e.weaponType == WeaponModel.WeaponType.Melee ||
            e.damageType == EventPlayerDamage.DamageTypes.Nade ||
            e.weaponType == WeaponModel.WeaponType.Count ||
            e.weaponType == WeaponModel.WeaponType.None)
            return;

        // First kill for this attacker in the round starts their count at 0.
        if (!killList.ContainsKey(e.attackerId))
        {
            killList.Add(e.attackerId, 0);
        }

        ++killList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        //No variation for this one
        return "SharpShooter";
    }
}
