using UnityEngine;
using System.Collections.Generic;


public static class RoundStatUtil
{
    /// <summary>
    /// Returns the id with the highest value, or -1 with max 0 when the map is empty or all values
    /// are 0 or less. Ties keep the first id enumerated.
    /// </summary>
    public static int GetBestPlayer(Dictionary<int, int> playerDictionary, out int max)
    {
        int maxKills = 0;
        int bestId = -1;

        foreach (int playerId in playerDictionary.Keys)
        {
            if (playerDictionary[playerId] > maxKills)
            {
                bestId = playerId;
                maxKills = playerDictionary[playerId];
            }
        }

        max = maxKills;

        return bestId;
    }

    /// <summary>
    /// Same rule for float values: nothing at or below 0 can win.
    /// </summary>
    public static int GetBestPlayer(Dictionary<int, float> playerDictionary, out float max)
    {
        float maxValue = 0;
        int bestId = -1;

        foreach (int playerId in playerDictionary.Keys)
        {
            if (playerDictionary[playerId] > maxValue)
            {
                bestId = playerId;
                maxValue = playerDictionary[playerId];
            }
        }

        max = maxValue;

        return bestId;
    }
}
