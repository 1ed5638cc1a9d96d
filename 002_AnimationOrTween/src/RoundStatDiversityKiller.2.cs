using UnityEngine;
using System.Collections.Generic;

public class RoundStatDiversityKiller : BaseRoundStat
{
    /// <summary>
    /// Distinct weapon types each attacker has killed with this round.
    /// </summary>
    private Dictionary<int, List<WeaponModel.WeaponType>> weaponTypeList;

    public RoundStatDiversityKiller(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        weaponTypeList = new Dictionary<int, List<WeaponModel.WeaponType>>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxKills = 0;
        int bestId = -1;

        foreach (int playerId in weaponTypeList.Keys)
        {
            // The strict comparison keeps the first player found when counts tie.
            if (weaponTypeList[playerId].Count > maxKills)
            {
                bestId = playerId;
                maxKills = weaponTypeList[playerId].Count;
            }
        }
        
        // > 5 weapons gets you the achievement
        if(bestId != -1 && maxKills > 5)
            roundStatManager.Add(bestId, RoundStatEnum.DiversityKiller, maxKills);              
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        weaponTypeList.Clear();
    }

    void OnEventDeath(EventDeath e)
    {
        // Melee, grenade, Default and Count kills do not add a weapon type.
        if (e.weaponType == WeaponModel.WeaponType.Melee ||
            e.damageType == EventPlayerDamage.DamageTypes.Nade ||
            e.weaponType == WeaponModel.WeaponType.Default || 
            e.weaponType == WeaponModel.WeaponType.Count)
            return;

        if (!weaponTypeList.ContainsKey(e.attackerId))
        {
            weaponTypeList.Add(e.attackerId, new List<WeaponModel.WeaponType>());
        }

        if(!weaponTypeList[e.attackerId].Contains(e.weaponType))
        {
            weaponTypeList[e.attackerId].Add(e.weaponType);
        }
    }

    public override string GetString(object stat)
    {        
        return "DiversityKiller";
    }
}
