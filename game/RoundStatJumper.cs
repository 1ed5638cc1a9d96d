/*
 * Counts key-down jump actions per player during the round and clears them at round start. At
 * round over it sends the unique top jumper, with the count as value, if they reached 15 jumps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Jumper
/// - Jump a lot.
/// - 15 - bunny hopper
/// - 31 - the jumping syndrome
/// </summary>
public class RoundStatJumper : BaseRoundStat
{
    /// <summary>
    /// Jump presses per player this round; RoundStatBunnyJumper also reads this map.
    /// </summary>
    public Dictionary<int, int> jumperList;

    public RoundStatJumper(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        jumperList = new Dictionary<int, int>();
        
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerAction>(OnEventPlayerAction);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        int maxJumps;
        int bestId = RoundStatUtil.GetBestPlayer(jumperList, out maxJumps);

        //Default --> 15
        if (bestId != -1 && maxJumps >= 15)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Jumper, maxJumps);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        jumperList.Clear();
    }

    void OnEventPlayerAction(EventPlayerAction e)
    {
        // Key-up events and other action types are ignored, so each press adds one.
        if (e.actionId != EventPlayerAction.ActionTypes.Jump || !e.isKeyDown)
            return;

        if(!jumperList.ContainsKey(e.playerId))
        {
            jumperList.Add(e.playerId, 0);
        }

        ++jumperList[e.playerId];
    }

    public override string GetString(object stat)
    {
        // Values 15 to 30 read BunnyHopper and 31 or more read TheJumpingSyndrome. Lower values
        // never arrive, since round over requires 15.
        if ((int)stat <= 30)
            return "BunnyHopper";
        else
            return "TheJumpingSyndrome";
    }
}
