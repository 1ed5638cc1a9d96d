/*
 * Master-client rules for sabotage rounds: bomb requests from other players become master-authored
 * events, and the master decides when a round ends. Plant and defuse requests are checked against
 * SabotageMode's current state. CheckForRoundOver weighs the timer, living players and the planted
 * flag. SendAdditionalRoundInfo sends the current bomb state as a Sync event.
 */
using UnityEngine;

public class SabotageModeMaster : BaseRoundMaster
{
    /// <summary>
    /// Never assigned, so defendersID is 0; attackersID is 1.
    /// </summary>
    protected readonly byte defendersID;
    protected readonly byte attackersID = 1;

    public SabotageModeMaster()
        : base(GameSettingsManager.SabotageRoundsToWin)
    {
        EventManager eventManager = EventManagerFactory.GetEventManager();
        eventManager.AddListener<EventBomb>(OnEventBombLate, true);      // grab bomb event
    }

    protected void OnEventBombLate(EventBomb eventBomb){
        Debug.Log("Received bomb event (in SabotageMaster.cs): " + eventBomb.eventType.ToString() + (eventBomb.playerId == PhotonHelper.GetMasterPlayer().playerId ? " from master player" : string.Empty));

        // Events authored by the master are the re-issued ones and stop here, so re-issuing does
        // not loop; clients other than the master ignore requests.
        if (eventBomb.playerId == PhotonHelper.GetMasterPlayer().playerId || PhotonHelper.GetMasterPlayer().playerId != PhotonHelper.LocalPlayer.playerId)
        {
            return;
        }

        Debug.Log("Trying to pass on bomb event (in SabotageMaster.cs): " + eventBomb.eventType.ToString());
        if (BaseRoundMode.GetTimer() <= 0.0f)
        {
            return; // If there is no bomb passing this event over is useless
        }

        if (eventBomb.eventType == SabotageMode.BombEventType.Activate)     //this is when the player starts trying to plant
        {
            if (!SabotageMode.GetIsBombPlanted())
            {
                // A plant request on an unplanted bomb becomes a planted EventBomb at the
                // requested spot, with a fresh GameSettingsManager.BombTimer.
                new EventBomb(PhotonHelper.GetMasterPlayer().playerId, SabotageMode.BombEventType.Activate, true, eventBomb.sabotageSpotID, GameSettingsManager.BombTimer);
            }
        }

        if (eventBomb.eventType == SabotageMode.BombEventType.Deactivate)   //this is when the player starts trying to defuse
        {
            if (SabotageMode.GetIsBombPlanted())
            {
                // A defuse clears the planted flag and keeps the current timer, then the round
                // goes straight to the defenders.
                new EventBomb(PhotonHelper.GetMasterPlayer().playerId, SabotageMode.BombEventType.Deactivate, false, 0, BaseRoundMode.GetTimer());
                new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, defendersID);
            }
        }
        Debug.Log("Passing on bomb event (in SabotageMaster.cs): " + eventBomb.eventType.ToString());
    }

    protected override void CheckForRoundOver()
    {
        if (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.InProgress)
        {
            return;
        }

        // When the timer expires, a planted bomb explodes and the attackers win; otherwise the
        // defenders win.
        if (BaseRoundMode.GetTimer() <= 0.0f)
        {
            if (SabotageMode.GetIsBombPlanted())
            {
                new EventBomb(PhotonHelper.GetMasterPlayer().playerId, SabotageMode.BombEventType.Explode, false, SabotageMode.GetSabotageSpotID(), BaseRoundMode.GetTimer());
                new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, attackersID);
            }
            else
            {
                new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, defendersID);
            }
        }
        else if (PlayerHelper.GetAliveTeamPlayerCount(defendersID) == 0)
        {
            if (SabotageMode.GetIsBombPlanted())
            {
                // If all defenders are dead with the bomb planted, it explodes with the timer set
                // to 5.0.
                new EventBomb(PhotonHelper.GetMasterPlayer().playerId, SabotageMode.BombEventType.Explode, false, SabotageMode.GetSabotageSpotID(), 5.0f);
            }
            new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, attackersID);
        }
        else if (PlayerHelper.GetAliveTeamPlayerCount(attackersID) == 0 && !SabotageMode.GetIsBombPlanted())
        {
            new EventRoundOver(PhotonHelper.GetMasterPlayer().playerId, defendersID);
        }
    }

    protected override void SendAdditionalRoundInfo()
    {
        new EventBomb(PhotonHelper.GetMasterPlayer().playerId, SabotageMode.BombEventType.Sync, SabotageMode.GetIsBombPlanted(), SabotageMode.GetSabotageSpotID(), BaseRoundMode.GetTimer());
    }
}
