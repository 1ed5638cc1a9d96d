using UnityEngine;

/// <summary>
/// Announces the player who received the most damage, if it is at least 400.
/// </summary>
public class RoundStatDamageReceiver : BaseRoundStat
{
    RoundStatDamageManager damageManager;

    public RoundStatDamageReceiver(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxDamage;
        int bestId = RoundStatUtil.GetBestPlayer(damageManager.PlayerDamageR, out maxDamage);

        //Default --> 400 damage minimum
        if (bestId != -1 && maxDamage >= 400)
        {
            roundStatManager.Add(bestId, RoundStatEnum.DamageReceiver, maxDamage);
        }
    }

    public override string GetString(object stat)
    {
        return "DamageReceiver";
    }
}
