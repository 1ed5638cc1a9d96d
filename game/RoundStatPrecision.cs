/*
 * Keeps a net shot counter per sender: each EventPlayerFired adds one, and each
 * EventOnReceivePlayerFired with the same sender subtracts one. Round start clears the counters.
 * At round over, the unique sender with the highest counter gets a Precision entry if that counter
 * is at least 80, with the counter as value.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatPrecision : BaseRoundStat
{
    RoundStatDamageManager damageManager;
    public Dictionary<int, int> accuracyList;
	// Use this for initialization
	public RoundStatPrecision(RoundStatManager roundStatManager) 
        : base(roundStatManager)
	{
        accuracyList = new Dictionary<int, int>();
        damageManager = roundStatManager.damageManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerFired>(OnEventPlayerFired);
        EventManagerFactory.GetEventManager().AddListener<EventOnReceivePlayerFired>(OnEventOnReceivePlayerFired);
	}

    void OnEventRoundOver(EventRoundOver e)
    {
        int max;
        // Counters at or below 0 never win, since GetBestPlayer starts its maximum at 0. For
        // example, 100 fired and 15 received leaves 85, which qualifies.
        int playerId = RoundStatUtil.GetBestPlayer(accuracyList, out max);
        if (playerId != -1 && max >= 80)
        {
            roundStatManager.Add(playerId, RoundStatEnum.Precision, max);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        accuracyList.Clear();
    }

    void OnEventPlayerFired(EventPlayerFired e)
    {
        if (!accuracyList.ContainsKey(e.senderId))
        {
            accuracyList.Add(e.senderId, 0);
        }

        ++accuracyList[e.senderId];
    }

    void OnEventOnReceivePlayerFired(EventOnReceivePlayerFired e)
    {
        if (!accuracyList.ContainsKey(e.senderId))
        {
            accuracyList.Add(e.senderId, 0);
        }

        --accuracyList[e.senderId];
    }

    public override string GetString(object stat)
    {
        return "Accuracy";
    }
}
