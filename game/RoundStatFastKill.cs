/*
 * Counts, per attacker, the non-suicide kills made while the round's elapsed time is at most 8
 * seconds, and clears the counts at round start. At round over it sends one FastKill entry for the
 * unique top killer, where 1 reads FastKiller and anything higher reads ExtremlyFastKiller.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fast Kill/Extremly Fast Kill: Kill players within the first 8 seconds of the round.
/// 1 kill : Fast Kill
/// 2+ kills : Extremly Fast Kill
/// </summary>
public class RoundStatFastKill : BaseRoundStat
{
    public Dictionary<int, int> killList;

    public RoundStatFastKill(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        killList = new Dictionary<int, int>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxKills;
        // GetBestPlayer returns -1 when two attackers share the highest count, so a tie gives no
        // award.
        int bestId = RoundStatUtil.GetBestPlayer(killList, out maxKills);

        //Default --> 1
        if (bestId != -1 && maxKills >= 1)
        {
            roundStatManager.Add(bestId, RoundStatEnum.FastKill, maxKills);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        killList.Clear();        
    }

    void OnEventDeath(EventDeath e)
    {
        // Suicides and team swaps are not kills.
        if (e.attackerId == e.victimId)
            return;

        // Elapsed time is GetRoundTime() minus GetTimer(). With 120 and 115 the difference is 5
        // and the kill counts; with 120 and 110 it is 10 and the kill is ignored.
        if (BaseRoundMode.GetRoundTime() - BaseRoundMode.GetTimer() > 8)
            return;

        if (!killList.ContainsKey(e.attackerId))
        {
            killList.Add(e.attackerId, 0);
        }

        ++killList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        if ((int)stat == 1)
        {
            return "FastKiller";
        }
        else
        {
            return "ExtremlyFastKiller";
        }
    }
}
