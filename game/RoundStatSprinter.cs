/*
 * Estimates how far each player moved in the round from EventPlayerMoved positions, and awards
 * Sprinter to the farthest if the estimate is at least 350. Each move adds the per-axis absolute
 * change since the player's previous position to a running vector. At round over, each vector's
 * length becomes the player's distance. Values up to 450 read CardioTraining, and values above
 * that read MarathonMan.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatSprinter : BaseRoundStat
{
    Dictionary<int, Vector3> lastPositionList;
    Dictionary<int, float> sprintDict;
    Dictionary<int, Vector3> distanceList;

    public RoundStatSprinter(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        distanceList = new Dictionary<int, Vector3>();
        sprintDict = new Dictionary<int, float>();
        lastPositionList = new Dictionary<int, Vector3>();

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerMoved>(OnEventPlayerMoved);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        foreach(int playerId in distanceList.Keys)
        {
            sprintDict.Add(playerId, distanceList[playerId].magnitude); 
        }

        float maxDistance;
        int bestId = RoundStatUtil.GetBestPlayer(sprintDict, out maxDistance);

        if (maxDistance >= 350)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Sprinter, (int)maxDistance);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        sprintDict.Clear();
        lastPositionList.Clear();
        distanceList.Clear();
    }

    void OnEventPlayerMoved(EventPlayerMoved e)
    {
        if(!distanceList.ContainsKey(e.playerId))
        {
            distanceList.Add(e.playerId, Vector3.zero);
        }

        if (!lastPositionList.ContainsKey(e.playerId))
        {
            // The first event stores the current position, so its difference is zero and only
            // later moves add distance.
            lastPositionList.Add(e.playerId, e.position);
        }

        Vector3 diff = lastPositionList[e.playerId] - e.position;
        diff.x = Mathf.Abs(diff.x);
        diff.y = Mathf.Abs(diff.y);
        diff.z = Mathf.Abs(diff.z);

        // Example: moves of (3,0,4) then (-3,0,0) accumulate (6,0,4), whose length of about 7.2 is
        // the distance.
        distanceList[e.playerId] += diff;
        lastPositionList[e.playerId] = e.position;
    }

    public override string GetString(object stat)
    {
        if ((int)stat <= 450)
        {
            return "CardioTraining";
        }
        else
        {
            return "MarathonMan";
        }
    }
}
