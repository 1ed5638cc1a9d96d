using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class manages the total damage and recieved damage of all players in a match.
/// </summary>
public class RoundStatDamageManager
{
    /// <summary>
    /// Damage dealt per attacker; playerDamageR holds damage received per victim. Both are shared
    /// by several stats and reset at round start.
    /// </summary>
    private Dictionary<int, int> playerDamage;
    private Dictionary<int, int> playerDamageR;

    public RoundStatDamageManager()
    {
        playerDamage = new Dictionary<int, int>();
        playerDamageR = new Dictionary<int, int>();
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
    }

    public Dictionary<int, int> PlayerDamage
    {
        get
        {
            return playerDamage;
        }
    }

    public Dictionary<int, int> PlayerDamageR
    {
        get
        {
            return playerDamageR;
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        playerDamage.Clear();
        playerDamageR.Clear();
    }

    void OnEventPlayerDamage(EventPlayerDamage e)
    {

        if(!playerDamage.ContainsKey(e.attackerId))
        {
            playerDamage.Add(e.attackerId, 0);
        }

        if (!playerDamageR.ContainsKey(e.victimId))
        {
            playerDamageR.Add(e.victimId, 0);
        }

        // Self-damage counts both as dealt and as received for the same player.
        playerDamage[e.attackerId] += e.damage;
        playerDamageR[e.victimId] += e.damage;
    }

    #region Getters
    public int GetDamage(int playerId)
    {
        // Throws for a player with no entry this round; callers check ContainsKey first.
        return playerDamage[playerId];
    }

    public int GetDamageReceived(int playerId)
    {
        return playerDamageR[playerId];
    }

    public Dictionary<int, int> GetPlayerDamageList()
    {
        return playerDamage;
    }

    #endregion
}
