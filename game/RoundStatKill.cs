/*
 * Counts non-suicide kills per attacker for the round and snapshots team sizes from the scoreboard
 * at round start. At round over, a unique top killer with at least 3 kills gets a Kill entry with
 * their count. They also get an extra entry with value 0 when that count equals the size of the
 * team indexed opposite the winner.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatKill : BaseRoundStat
{
    /// <summary>
    /// Team player counts at round start, with index 0 for SWAT and index 1 for Militia, read from
    /// the scoreboard found once in the constructor.
    /// </summary>
    public int[] players;
    public Dictionary<int, int> killList;

    GuiScoreboardTab scoreBoard;

    public RoundStatKill(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        players = new int[2];
        killList = new Dictionary<int, int>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
        scoreBoard = (GuiScoreboardTab)GameObject.FindObjectOfType(typeof(GuiScoreboardTab));
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxKills;
        int bestId = RoundStatUtil.GetBestPlayer(killList, out maxKills);        

        //Default --> 3
        if (bestId != -1 && maxKills >= 3)
        {
            // With winningTeam 0 the index is 1. If Militia had 4 players and the top killer has 4
            // kills, both a 0 entry (OneManArmy) and a 4 entry (EliteSoldier) are added.
            if (maxKills == players[(e.winningTeam + 1) % 2])
            {
                roundStatManager.Add(bestId, RoundStatEnum.Kill, 0);
            }

            roundStatManager.Add(bestId, RoundStatEnum.Kill, maxKills);                            
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        killList.Clear();


        //This is not a good check, but it should work for now
        //The problem is that the scoreboard only gets this information in the beginning of the round
        players[0] = scoreBoard.GetTeamPlayerCount((int)GameLogicTeam.Team.SWAT);
        players[1] = scoreBoard.GetTeamPlayerCount((int)GameLogicTeam.Team.Militia);
        
    }

    void OnEventDeath(EventDeath e)
    {
        // Suicides and team swaps are not kills.
        if (e.attackerId == e.victimId)
            return;

        if (!killList.ContainsKey(e.attackerId))
        {
            killList.Add(e.attackerId, 0);
        }

        ++killList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        // Values of 5 or more read Massacre.
        if ((int)stat == 0)
        {
            return "OneManArmy";
        }
        else if ((int)stat <= 4)
        {
            return "EliteSoldier";
        }
        else
        {
            return "Massacre";
        }
    }
}
