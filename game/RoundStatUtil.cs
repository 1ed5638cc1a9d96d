/*
 * Picks the single top player from a per-player value map, with an int version that rejects ties
 * and a float version that does not.
 */
using UnityEngine;
using System.Collections.Generic;


public static class RoundStatUtil
{
	/// <summary>
	/// Returns the key holding the highest value, with that value in max, or -1 when two or more
	/// keys share it. max starts at 0, so an empty map gives -1 and 0. For example, {1:3, 2:3}
	/// gives -1, and {1:3, 2:1} gives 1 and 3.
	/// </summary>
	public static int GetBestPlayer(Dictionary<int, int> dict, out int max) {
		
		max = 0;
		foreach(int key in dict.Keys)
		{
			if (dict[key] > max)
				max = dict[key];
		}
		
		int c = 0;
		int best_id = -1;
		foreach(int key in dict.Keys)
		{
			if (dict[key] == max)
			{
				c++;
				if (c > 1)
					return -1;
				else
					best_id = key;
			}
		}
		
		return best_id;

	}

    /// <summary>
    /// Unlike the int version, a tie keeps the first id enumerated; nothing at or below 0 can win.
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
