/*
 * Awards damage stats at round over from the shared damage manager's per-attacker totals, where
 * each victim adds at most 100. Attackers with 200 or more damage but no kill-list entry are
 * listed with 0, shown as Unlucky. The top attacker with 200 or more is also listed with the
 * total, shown as DamageDealer.
 */
using UnityEngine;

public class RoundStatDamage : BaseRoundStat
{
    private RoundStatDamageManager damageManager;
    private RoundStatKill roundStatKill;

    public RoundStatDamage(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    /// <summary>
    /// Must run before any round ends; until then roundStatKill is null.
    /// </summary>
    public override void Initialize()
    {
        // Get needs to be done after initialize because it isn't instantiated yet when the constructor runs
        this.roundStatKill = roundStatManager.GetRoundStat<RoundStatKill>();
    }

    private void OnEventRoundOver(EventRoundOver e)
    {
        // <playerId, totalDamageDone>
        foreach (int playerId in damageManager.GetPlayerDamageList().Keys)
        {
            // Because of the 100 cap per victim, reaching 200 needs damage on at least two
            // victims.
            if (damageManager.GetPlayerDamageList()[playerId] >= 200 && !roundStatKill.killList.ContainsKey(playerId))
            {
                roundStatManager.Add(playerId, RoundStatEnum.Damage, 0);
            }
        }

        // Calculate damage per player
        int totalDamage;
        int playerIdWithMostDamage = RoundStatUtil.GetBestPlayer(damageManager.GetPlayerDamageList(), out totalDamage);
        if (playerIdWithMostDamage == -1)
        {
            return;
        }
        // One player can get both entries; for example, 250 damage with no kills.
        if (totalDamage >= 200)
        {
            roundStatManager.Add(playerIdWithMostDamage, RoundStatEnum.Damage, totalDamage);
        }
    }

    public override string GetString(object stat)
    {
        if ((int)stat == 0)
        {
            return "Unlucky";
        }
        else
        {
            return "DamageDealer";
        }
    }
}
