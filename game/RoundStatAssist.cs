/*
 * Counts assists per round. Each damage event stamps the time an attacker last hurt a victim, and
 * each death credits every other recent attacker with one assist. At round over, the player with
 * the most assists gets the Assist stat if they have at least two.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatAssist : BaseRoundStat
{
    private Dictionary<int, Dictionary<int, float>> assistDamageList; // <victim<attacker, timeLastDamaged>>
    private Dictionary<int, int> assistsDoneList; // <playerId, assistCount>

    public RoundStatAssist(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        assistDamageList = new Dictionary<int, Dictionary<int, float>>();
        assistsDoneList = new Dictionary<int, int>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventMatchOver>(OnEventMatchOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    private void OnEventRoundOver(EventRoundOver e)
    {
        // Calculate best assist player
        int assistCount;
        int playerIdWithMostAssists = RoundStatUtil.GetBestPlayer(assistsDoneList, out assistCount);
        if (playerIdWithMostAssists != -1 && assistCount >= 2)
        {
            roundStatManager.Add(playerIdWithMostAssists, RoundStatEnum.Assist, assistCount);
        }
    }

    private void OnEventMatchOver(EventMatchOver e)
    {
        assistDamageList.Clear(); // Clear all before going into next match
    }

    private void OnEventRoundStart(EventRoundStart e)
    {
        // Per-victim tables are emptied but kept, so stamps never carry from one round into the
        // next.
        assistsDoneList.Clear();
        foreach (int key in assistDamageList.Keys)
        {
            assistDamageList[key].Clear();
        }
    }

    private void OnEventPlayerDamage(EventPlayerDamage e)
    {
        if (!assistDamageList.ContainsKey(e.victimId))
        {
            assistDamageList.Add(e.victimId, new Dictionary<int, float>());
        }
        // Only the latest hit time per attacker is kept; earlier hits by the same attacker are
        // overwritten.
        assistDamageList[e.victimId][e.attackerId] = Time.time;
    }

    private void OnEventDeath(EventDeath e)
    {
        // A death with no recorded damage has no entry and no assists.
        if (!assistDamageList.ContainsKey(e.victimId))
            return;
        // Stamps are not removed on death, so if the same victim dies again within the window, the
        // same attackers can be credited again.
        foreach (int attackerId in assistDamageList[e.victimId].Keys)
        {
            // Example: with a 5-second threshold and a death at time 20, only damage stamped after
            // time 15 counts.
            if (assistDamageList[e.victimId][attackerId] > (Time.time - AchievementManager.achievementProperties.assistTimeThreshold))
            {
                // Neither the killer nor the victim gets an assist for this death.
                if (e.attackerId == attackerId || e.victimId == attackerId)
                {
                    continue;
                }
                if (!assistsDoneList.ContainsKey(attackerId))
                {
                    assistsDoneList.Add(attackerId, 0);
                }
                assistsDoneList[attackerId]++;
            }
        }
    }

    public override string GetString(object stat)
    {
        return "Teamplayer";
    }
}
