using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the damage of each attacker on each victim, capped per victim, for the round stats.
/// This class manages the total damage and recieved damage of all players in a match.
/// </summary>
public class RoundStatDamageManager
{
    private bool isUpdated = false;

    //<source, <target, amtDamage>>
    private Dictionary<int, Dictionary<int, int>> playerDamage;

    private Dictionary<int, int> playerDamageList;
    // Damage received per victim, uncapped; reset at round start.
    private Dictionary<int, int> playerDamageReceived;

    public Dictionary<int, Dictionary<int, int>> PlayerDamage
    {
        get { return playerDamage; }
    }

    public Dictionary<int, int> PlayerDamageReceived
    {
        get
        {
            return playerDamageReceived;
        }
    }

    public RoundStatDamageManager()
    {
        playerDamage = new Dictionary<int, Dictionary<int, int>>();

        playerDamageList = new Dictionary<int, int>();
        playerDamageReceived = new Dictionary<int, int>();

        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamageLate, true);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerLeft>(OnEventPlayerLeft);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
    }

    /// <summary>
    /// The totals are cached and rebuilt only after new damage, a player leaving or a round start.
    /// </summary>
    public Dictionary<int, int> GetPlayerDamageList()
    {
        if (!isUpdated)
        {
            playerDamageList.Clear();

            foreach (int attackerId in playerDamage.Keys)
            {
                playerDamageList.Add(attackerId, 0);
                foreach (int victimId in playerDamage[attackerId].Keys)
                {
                    playerDamageList[attackerId] += playerDamage[attackerId][victimId];
                }
            }

            isUpdated = true;
        }
        return playerDamageList;
    }

    private void OnEventRoundStart(EventRoundStart e)
    {
        // Attackers are kept but their victims are cleared, so totals drop to 0 for the new round.
        foreach (int playerId in playerDamage.Keys)
        {
            playerDamage[playerId].Clear();
        }
        playerDamageReceived.Clear();

        isUpdated = false;
    }

    private void OnEventPlayerLeft(EventPlayerLeft e)
    {
        if (playerDamage.ContainsKey(e.playerId))
        {
            playerDamage.Remove(e.playerId);
        }

        isUpdated = false;
    }

    //this is a late event as it is also listened to GameLogic
    private void OnEventPlayerDamageLate(EventPlayerDamage e)
    {
        //source not in dictionary, add source
        if (!playerDamage.ContainsKey(e.attackerId))
        {
            playerDamage.Add(e.attackerId, new Dictionary<int, int>());
        }

        //target not in inner dictionary, add target
        if (!playerDamage[e.attackerId].ContainsKey(e.victimId))
        {
            playerDamage[e.attackerId].Add(e.victimId, 0);
        }

        playerDamage[e.attackerId][e.victimId] += e.damage;
        // Damage to one victim is capped at 100. Example: 80 then 50 gives 100, not 130.
        playerDamage[e.attackerId][e.victimId] = Mathf.Min(playerDamage[e.attackerId][e.victimId], 100);

        isUpdated = false;
    }

    void OnEventPlayerDamage(EventPlayerDamage e)
    {
        if (!playerDamageReceived.ContainsKey(e.victimId))
        {
            playerDamageReceived.Add(e.victimId, 0);
        }

        // Self-damage counts both as dealt and as received for the same player.
        playerDamageReceived[e.victimId] += e.damage;
    }

    #region Getters
    public int GetDamage(int playerId)
    {
        // Throws for a player with no entry this round; callers check ContainsKey first.
        return GetPlayerDamageList()[playerId];
    }

    public int GetDamageReceived(int playerId)
    {
        return playerDamageReceived[playerId];
    }

    #endregion
}
