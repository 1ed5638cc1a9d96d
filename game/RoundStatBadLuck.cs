/*
 * Awards a Kamikaze entry to each player who kills themselves during a round. Death events with
 * equal victim and attacker ids, other than team swaps, add the player to a list that round start
 * clears. At round over every listed player is sent to the manager with value 0, and the manager
 * maps Kamikaze back to this class.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoundStatBadLuck : BaseRoundStat {

    List<int> playerIds;
    public RoundStatBadLuck(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        playerIds = new List<int>();
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }


    void OnEventRoundOver(EventRoundOver e)
    {
        foreach (int playerId in playerIds)
        {
            roundStatManager.Add(playerId, RoundStatEnum.Kamikaze, 0);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        playerIds.Clear();
    }


    void OnEventDeath(EventDeath e)
    {
        // A team swap is not a suicide.
        if (e.victimId != e.attackerId || e.damageType == EventPlayerDamage.DamageTypes.SwappedTeams)
            return;

        // Contains keeps each player once, so three suicides in a round still give one entry.
        if (!playerIds.Contains(e.attackerId))
        {
            playerIds.Add(e.attackerId);
        }
    }
    public override string GetString(object stat)
    {
        return "Kamikaze";
    }
}
