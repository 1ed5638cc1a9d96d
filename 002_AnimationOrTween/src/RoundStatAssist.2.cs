using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flags every player with more than 750 damage dealt who also appears in the kill list.
/// </summary>
public class RoundStatAssist : BaseRoundStat
{   
    RoundStatDamageManager damageManager;
    RoundStatKill killManager;    

    public RoundStatAssist(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {               
        damageManager = roundStatManager.damageManager;
        // The kill list comes from RoundStatKill, fetched once at construction.
        killManager = roundStatManager.GetRoundStat<RoundStatKill>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        Dictionary<int, int> killList = killManager.killList;
        Dictionary<int, int> damageList = damageManager.PlayerDamage;

        foreach (int playerId in damageList.Keys)
        {
            if (!killList.ContainsKey(playerId))
                continue;

            //More damage, less kills and damage > 750
            if (damageList[playerId] > 750 && killList[playerId] < damageList[playerId])
            {
                roundStatManager.Add(playerId, RoundStatEnum.Assist, damageManager.GetDamage(playerId));
            }

        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        
    }


    void OnEventDeath(EventDeath e)
    {
        //Dont bother with suicides
        if (e.victimId == e.attackerId)
            return;
    }

    void OnEventPlayerDamage(EventPlayerDamage e)
    {
        //Dont bother with suicides
        if (e.victimId == e.attackerId)
            return;
    }

    public override string GetString(object stat)
    {
        return "Assist";
    }
}
