using UnityEngine;

public static class PlayerHelper
{
    /// <summary>
    /// Number of players of the team that are alive, from PhotonHelper's player list.
    /// </summary>
    public static int GetAliveTeamPlayerCount(int teamId)
    {
        int count = 0;
        foreach (NetworkPlayer player in PhotonHelper.GetPlayers().Values)
        {
            if (player.teamId == teamId && player.IsAlive)
            {
                count++;
            }
        }
        return count;
    }
}
