/*
 * At round over, awards Finisher to every player with at least two kills and at most 100 damage
 * dealt, with the kill count as value. Kill counts come from RoundStatKill and damage from the
 * shared damage manager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finisher: kill at least 2 players while dealing at most 100 damage.
/// </summary>
public class RoundStatFinisher : BaseRoundStat
{
    RoundStatDamageManager damageManager;

    public RoundStatFinisher(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    void OnEventRoundOver(EventRoundOver e)
    {        
        // Fetched at round over rather than in the constructor. The kill map is only cleared at
        // round start, so it still holds this round's kills whichever round-over handler runs
        // first.
        RoundStatKill roundStat = roundStatManager.GetRoundStat<RoundStatKill>();
        Dictionary<int, int> killList = roundStat.killList;

        foreach (int playerId in damageManager.PlayerDamage.Keys)
        {
            if (!killList.ContainsKey(playerId))
                continue;

            //Kill count >= 2
            if (killList[playerId] >= 2)
            {
                if(damageManager.GetPlayerDamageList()[playerId] <= 100)
                {
                    roundStatManager.Add(playerId, RoundStatEnum.Finisher, killList[playerId]);
                    continue;
                }                
            }

        }
    }
    
    public override string GetString(object stat)
    {
        return "Finisher";
    }
}
