using UnityEngine;

/// <summary>
/// Marks as campers the players still alive who did no damage at all.
/// </summary>
public class RoundStatCamper : BaseRoundStat
{
    private RoundStatDamageManager damageManager;
    private RoundStatHealthManager healthManager;

    public RoundStatCamper(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        healthManager = roundStatManager.healthManager;
        damageManager = roundStatManager.damageManager;

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    protected void OnEventRoundOver(EventRoundOver e)
    {
        foreach (NetworkPlayer nwPlayer in PhotonHelper.GetPlayers().Values)
        {
            //if player is not in a team, skip
            if(nwPlayer.teamId == -1){
                continue;
            }
            // If player is dead, skip (a team swap dies without damage)
            if (healthManager.GetHealth(nwPlayer.playerId) == 0 || !nwPlayer.IsAlive)
            {
                continue;
            }
            // If player didn't do any damage, add him to the camper list
            if (!damageManager.GetPlayerDamageList().ContainsKey(nwPlayer.playerId) || damageManager.GetPlayerDamageList()[nwPlayer.playerId] == 0)
            {
                roundStatManager.Add(nwPlayer.playerId, RoundStatEnum.Camper, 0);
            }
        }
    }

    public override string GetString(object stat)
    {
        return "Camper";
    }
}
