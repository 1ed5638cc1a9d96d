/*
 * Registers for round start, round over and death events. Round start stores the local player's
 * team id and the number of players in the player list. Round over returns when that number is
 * below 2 and otherwise fetches the RoundStatKill instance.
 */
using UnityEngine;


/// <summary>
/// Assassin : Kill the last enemy remaining
/// </summary>
public class RoundStatLastEnemy : BaseRoundStat
{   
    RoundStatDamageManager damageManager;
    int playerTeam;
    int totalPlayerCount;
    int teamSpec;
    
    public RoundStatLastEnemy(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }


    void OnEventRoundOver(EventRoundOver e)
    {
        if (totalPlayerCount < 2)
            return;       

        RoundStatKill roundStatKill = roundStatManager.GetRoundStat<RoundStatKill>();        
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        NetworkPlayer player = PhotonHelper.GetPlayer(PhotonHelper.LocalPlayerId);
        playerTeam = player.teamId;
        // Counted at round start, so players joining mid-round are not part of the check at round
        // over.
        totalPlayerCount = PhotonHelper.GetPlayers().Count;
    }

    void OnEventDeath(EventDeath e)
    {
        
    }

    public override string GetString(object stat)
    {
        return "Assassin";
    }
}
