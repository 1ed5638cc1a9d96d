/*
 * At round over, awards Lucky to every alive player in the player list whose tracked health is
 * between 1 and 5, with the remaining health as value. Health comes from the shared health
 * manager, which only tracks players damaged this round, so an undamaged player never qualifies.
 * Taking 97 damage leaves 3, which qualifies.
 */
using UnityEngine;

public class RoundStatLucky : BaseRoundStat
{
    public RoundStatHealthManager healthManager;

    public RoundStatLucky(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        healthManager = roundStatManager.healthManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        foreach (int playerId in healthManager.PlayerHealth.Keys)
        {
            if (!PhotonHelper.GetPlayers().ContainsKey(playerId) || !healthManager.PlayerHealth.ContainsKey(playerId))
                continue;

            NetworkPlayer networkPlayer = PhotonHelper.GetPlayer(playerId);

            if (healthManager.PlayerHealth[playerId] <= 5 && networkPlayer.IsAlive && healthManager.PlayerHealth[playerId] != 0)
            {
                roundStatManager.Add(playerId, RoundStatEnum.Lucky, healthManager.PlayerHealth[playerId]);                
            }
        }
    }

    public override string GetString(object stat)
    {
        return "Lucky";
    }
}
