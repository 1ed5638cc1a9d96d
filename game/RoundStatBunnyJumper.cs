/*
 * Awards BunnyJumper to every player who both jumped at least 15 times and dealt at least 400
 * damage in the round. It reads the damage manager's per-player totals and the jump counts kept by
 * RoundStatJumper. The Jumper instance is fetched once in the constructor, so RoundStatManager
 * must create RoundStatJumper first.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoundStatBunnyJumper : BaseRoundStat
{
    RoundStatDamageManager damageManager;
    RoundStatJumper jumperStats;

    public RoundStatBunnyJumper(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;
        jumperStats = roundStatManager.GetRoundStat<RoundStatJumper>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        Dictionary<int, int> jumperDict = jumperStats.jumperList;
        Dictionary<int, int> damageDict = damageManager.GetPlayerDamageList();
        int maxDamage;
        int bestId = RoundStatUtil.GetBestPlayer(damageManager.GetPlayerDamageList(), out maxDamage);

        foreach(int playerId in jumperDict.Keys)
        {
            if(!damageDict.ContainsKey(playerId))
            {
                continue;
            }
            
            // Example: 20 jumps and 450 damage give an entry whose value is 450, while 20 jumps
            // and 390 damage give none.
            if(jumperDict[playerId] >= 15 && damageDict[playerId] >= 400)
            {
                roundStatManager.Add(playerId, RoundStatEnum.BunnyJumper, damageDict[playerId]);
            }
        }
        
    }


    public override string GetString(object stat)
    {
        return "Bunny";
    }

}
