using UnityEngine;

/// <summary>
/// Announces the top damage dealer, if they dealt at least 400.
/// </summary>
public class RoundStatDamage : BaseRoundStat
{
    RoundStatDamageManager damageManager;

    public RoundStatDamage(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxDamage;
        int bestId = RoundStatUtil.GetBestPlayer(damageManager.PlayerDamage, out maxDamage);

        //Default --> 400 damage
        if (bestId != -1 && maxDamage >= 400)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Damage, maxDamage);
        }
    }

    public override string GetString(object stat)
    {
        return "Damage";
    }
}
