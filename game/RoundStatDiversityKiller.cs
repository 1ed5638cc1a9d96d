/*
 * Tracks, per round, which distinct weapon types each player has killed with. At round over, the
 * player with the most types gets the DiversityKiller stat if they used at least two.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RoundStatDiversityKiller : BaseRoundStat
{
    private Dictionary<int, List<WeaponModel.WeaponType>> weaponsUsed;

    public RoundStatDiversityKiller(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        weaponsUsed = new Dictionary<int, List<WeaponModel.WeaponType>>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    private void OnEventDeath(EventDeath e)
    {
        // Suicides and team swaps are not kills.
        if (e.attackerId == e.victimId)
            return;

        // Melee and the Count value are not tracked as weapon types.
        if (e.weaponType == WeaponModel.WeaponType.Melee || e.weaponType == WeaponModel.WeaponType.Count)
        {
            return;
        }

        if (!weaponsUsed.ContainsKey(e.attackerId))
        {
            weaponsUsed.Add(e.attackerId, new List<WeaponModel.WeaponType>());
        }

        // The list holds each type once, so its length is the number of distinct weapons; three
        // kills with one type still count as 1.
        if (!weaponsUsed[e.attackerId].Contains(e.weaponType))
        {
            weaponsUsed[e.attackerId].Add(e.weaponType);
        }
    }

    private void OnEventRoundOver(EventRoundOver e)
    {
        // Populate dictionary <PlayerId, WeaponsUsed> with information
        Dictionary<int, int> killsPerWeapon = new Dictionary<int, int>();
        foreach (int playerId in weaponsUsed.Keys)
        {
            killsPerWeapon.Add(playerId, weaponsUsed[playerId].Count); // Hacked it by adding # of weapons used instead of # kills per weapon
        }

        // Calculate best player and deliver it
        int maxKillsPerWeapon;
        // Example: kills with three types give 3, shown as DiversityElite; exactly 2 shows as
        // DiversityKiller.
        int playerIdWithMostKillsPerWeapon = RoundStatUtil.GetBestPlayer(killsPerWeapon, out maxKillsPerWeapon);
        if (playerIdWithMostKillsPerWeapon != -1 && maxKillsPerWeapon >= 2)
        {
            roundStatManager.Add(playerIdWithMostKillsPerWeapon, RoundStatEnum.DiversityKiller, maxKillsPerWeapon);
        }
    }

    private void OnEventRoundStart(EventRoundStart e)
    {
        // Cleared at each round start, so the count never spans rounds.
        weaponsUsed.Clear();
    }

    public override string GetString(object stat)
    {
        if ((int)stat <= 2)
        {
            return "DiversityKiller";
        }
        else
        {
            return "DiversityElite";
        }
    }
}
