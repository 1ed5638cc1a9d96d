/*
 * At round over, gives the Assassin stat, valued at the kill count, to players in RoundStatKill's
 * kill list who have two or more kills and no PlayerHealth entry in the shared health manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatAssassin : BaseRoundStat
{
    private RoundStatHealthManager healthManager;

    public RoundStatAssassin(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        healthManager = roundStatManager.healthManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    private void OnEventRoundOver(EventRoundOver e)
    {
        // Kill counts come from another stat's list, read when the round ends.
        Dictionary<int, int> killList = roundStatManager.GetRoundStat<RoundStatKill>().killList;
        foreach (int playerId in killList.Keys)
        {
            // The player must have 2 or more kills and no entry in PlayerHealth, i.e. was never hit.
            if (killList[playerId] >= 2 && !healthManager.PlayerHealth.ContainsKey(playerId))
            {
                roundStatManager.Add(playerId, RoundStatEnum.Assassin, killList[playerId]);
            }
        }
    }

    public override string GetString(object stat)
    {
        return "Assassin";
    }
}
