using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// This class keeps track of the remaining health of all players, this is needed as
/// there is no observable for this action.
/// </summary>
public class RoundStatHealthManager
{
    /// <summary>
    /// Health per victim, derived only from damage events since round start.
    /// </summary>
    private Dictionary<int, int> playerHealth;

    public RoundStatHealthManager()
    {
        playerHealth = new Dictionary<int, int>();
        

        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
    }

    public Dictionary<int, int> PlayerHealth
    {
        get
        {
            return playerHealth;
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        playerHealth.Clear();
    }

    void OnEventPlayerDamage(EventPlayerDamage e)
    {
        if(!playerHealth.ContainsKey(e.victimId))
        {
            // A victim's first hit assumes they started the round at full health of 100.
            playerHealth.Add(e.victimId, 100);
        }

        playerHealth[e.victimId] -= e.damage;
        // Health is clamped at 0, so overkill damage never goes negative.
        playerHealth[e.victimId] = Mathf.Max(0, playerHealth[e.victimId]);
    }
    
    public int GetHealth(int playerId)
    {
        if(!playerHealth.ContainsKey(playerId))
        {
            // A player never hit this round reports 100.
            return 100;
        }

        return playerHealth[playerId];
    }
}
