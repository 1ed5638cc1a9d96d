/*
 * Counts, per attacker, kills made with the M9A1 while a pistol silencer is attached, and clears
 * the counts at round start. At round over the unique top scorer with at least one such kill gets
 * a Hitman entry. A value of 1 reads Hitman, and 2 or more reads JamesBond.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Hitman: Kill a lot of players with a silenced M9A1
/// Statistics for message:
/// 1 kill : Hitman
/// 2+ kills: James Bond
/// </summary>
public class RoundStatHitman : BaseRoundStat
{   
    public Dictionary<int, int> killList;
    
    public RoundStatHitman(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        killList = new Dictionary<int, int>();
        

        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        #region Max Rule
        int maxKills;
        int bestId = RoundStatUtil.GetBestPlayer(killList, out maxKills);
        #endregion

        //Default --> 1
        if(bestId != -1 && maxKills >= 1)
        {
            roundStatManager.Add(bestId, RoundStatEnum.Hitman, maxKills);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        killList.Clear();
    }

    void OnEventDeath(EventDeath e)
    {
        if (e.weaponType != WeaponModel.WeaponType.M9A1)
            return;

        // The attacker must still be in the player list, because their weapon manager is read from
        // their NetworkPlayer; kills by a player no longer listed are dropped.
        if(!PhotonHelper.GetPlayers().ContainsKey(e.attackerId))
        {
            return;
        }

        NetworkPlayer player = PhotonHelper.GetPlayer(e.attackerId);
        // Checks the attacker's loadout as it is when the death event is handled; an M9A1 kill
        // with no silencer is skipped.
        bool isAtt = player.GetWeaponManager().IsAttachmentAttached(WeaponModel.WeaponType.M9A1, AttachmentModel.AttachmentType.SilencerPistol);

        if (!isAtt)
            return;

        if(!killList.ContainsKey(e.attackerId))
        {
            killList.Add(e.attackerId, 0);
        }

        ++killList[e.attackerId];
    }

    public override string GetString(object stat)
    {
        if ((int)stat <= 1)
        {
            return "Hitman";
        }
        else
        {
            return "JamesBond";
        }
    }
}
