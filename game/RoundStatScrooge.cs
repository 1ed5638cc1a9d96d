/*
 * Tracks the longest run of kills each player makes between reload presses. Kills raise a running
 * count, and a key-down reload banks that count into the player's best and resets it. Round over
 * banks the last runs, zeroes them and sends the unique best run of at least 2 kills as a Scrooge
 * entry. Round start clears both maps.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatScrooge : BaseRoundStat
{
    /// <summary>
    /// Kills since the player's last reload press; a player only gets an entry after their first
    /// kill.
    /// </summary>
    private Dictionary<int, int> currentKillsNoReloading;
    /// <summary>
    /// Longest banked run per player. Keys are added only for players already in the running map,
    /// so its keys are a subset of that map's keys.
    /// </summary>
    private Dictionary<int, int> maxKillsNoReloading;

    public RoundStatScrooge(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        currentKillsNoReloading = new Dictionary<int, int>();
        maxKillsNoReloading= new Dictionary<int, int>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerAction>(OnEventPlayerAction);
    }

    void OnEventDeath(EventDeath e)
    {
        // Suicides and team swaps are not kills.
        if (e.attackerId == e.victimId)
            return;

        if (!currentKillsNoReloading.ContainsKey(e.attackerId))
        {
            currentKillsNoReloading.Add(e.attackerId, 0);
        }

        // Every kill adds to the attacker's running streak; no damage or weapon filter is applied
        // here.
        ++currentKillsNoReloading[e.attackerId];
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        foreach(int playerId in currentKillsNoReloading.Keys)
        {
            if(!maxKillsNoReloading.ContainsKey(playerId))
            {
                maxKillsNoReloading.Add(playerId, 0);
            }

            if(currentKillsNoReloading[playerId] > maxKillsNoReloading[playerId])
            {
                maxKillsNoReloading[playerId] = currentKillsNoReloading[playerId];
            }
        }

        foreach(int playerId in maxKillsNoReloading.Keys)
        {
            currentKillsNoReloading[playerId] = 0;
        }

        int maxKills;
        int bestId = RoundStatUtil.GetBestPlayer(maxKillsNoReloading, out maxKills);

        //Default --> 2
        if (bestId != -1 && maxKills >= 2)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Scrooge, maxKills);
        }
    }

    void OnEventPlayerAction(EventPlayerAction e)
    {
        if (e.actionId != EventPlayerAction.ActionTypes.Reloading || !e.isKeyDown)
            return;

        // A reload before the player's first kill has nothing to bank and is ignored.
        if(!currentKillsNoReloading.ContainsKey(e.playerId))
        {
            return;
        }

        if (!maxKillsNoReloading.ContainsKey(e.playerId))
        {
            maxKillsNoReloading.Add(e.playerId, 0);
        }

        // Example: 3 kills, a reload, then 2 kills. The reload banks 3, and at round over the run
        // of 2 does not beat it, so the value sent is 3.
        if (currentKillsNoReloading[e.playerId] > maxKillsNoReloading[e.playerId])
        {
            maxKillsNoReloading[e.playerId] = currentKillsNoReloading[e.playerId];            
        }

        currentKillsNoReloading[e.playerId] = 0;
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        currentKillsNoReloading.Clear();
        maxKillsNoReloading.Clear();
    }

    public override string GetString(object stat)
    {
        return "Scrooge";
    }
}
