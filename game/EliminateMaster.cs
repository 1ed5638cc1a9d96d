/*
 * Master-side end-of-round check for elimination mode: during a round in progress, a team with no
 * living players loses, and an expired timer ends the round with GameLogicTeam.Team.Count passed
 * as the team.
 */
using UnityEngine;

public class EliminateMaster : BaseRoundMaster
{
    public EliminateMaster()
        : base(GameSettingsManager.EliminateRoundsToWin)
    {
    }


    protected override void CheckForRoundOver()
    {
        if (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.InProgress)
        {
            return;
        }

        // Militia is checked first, so if both teams are empty at once, SWAT is named the winner.
        if (PlayerHelper.GetAliveTeamPlayerCount((byte)GameLogicTeam.Team.Militia) == 0)
        {
            new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, (byte)GameLogicTeam.Team.SWAT);
        }
        else if (PlayerHelper.GetAliveTeamPlayerCount((byte)GameLogicTeam.Team.SWAT) == 0)
        {
            new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, (byte)GameLogicTeam.Team.Militia);
        }
        else if (BaseRoundMode.GetTimer() <= 0.0f)
        {
            new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, (byte)GameLogicTeam.Team.Count);
        }
    }

    protected override void SendAdditionalRoundInfo()
    {
    }
}
