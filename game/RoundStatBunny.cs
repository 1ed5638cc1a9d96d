/*
 * When a grenade kills a connected victim named "sampleplayer" (in any case) whose player model is
 * registered, the killer gets the Bunny stat with value 0, shown as HolyHandGrenade.
 */
using UnityEngine;

public class RoundStatBunny : BaseRoundStat
{
    public RoundStatBunny(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    private void OnEventDeath(EventDeath e)
    {
        if (e.weaponType != WeaponModel.WeaponType.Nade)
        {
            return;
        }
        // Victims no longer in the player list are skipped before GetPlayer is called.
        if (!PhotonHelper.GetPlayers().ContainsKey(e.victimId))
        { 
            return;
        }
        NetworkPlayer nwPlayer = PhotonHelper.GetPlayer(e.victimId);
        // Check if the player is the special registered player
        if (nwPlayer.playerName.ToLower() == "sampleplayer" && nwPlayer.GetPlayerModel().GetIsRegistered())
        {
            roundStatManager.Add(e.attackerId, RoundStatEnum.Bunny, 0);
        }
    }

    public override string GetString(object stat)
    {
        return "HolyHandGrenade";
    }
}
