/*
 * Master-side round logic for control-point mode, with the number of rounds to win taken from
 * GameSettingsManager.ControlPointRoundsToWin.
 */
using UnityEngine;

public class ControlPointMaster : BaseRoundMaster
{
    public ControlPointMaster() : base(GameSettingsManager.ControlPointRoundsToWin)
    {
        EventManager eventManager = EventManagerFactory.GetEventManager();
        eventManager.AddListener<EventControlPoint>(OnEventControlPoint);
    }

    private void OnEventControlPoint(EventControlPoint eventControlPoint)
    {
        Debug.Log("Received bomb event (in ControlPointMaster.cs): " + eventControlPoint.eventType.ToString() + ((eventControlPoint.playerId == PhotonHelper.GetMasterPlayer().playerId) ? " from master player" : string.Empty));

        // Only the master client acts on this, and only for events sent by other players; events
        // already authored by the master player stop here.
        if (eventControlPoint.playerId == PhotonHelper.GetMasterPlayer().playerId || PhotonHelper.GetMasterPlayer().playerId != PhotonHelper.LocalPlayer.playerId) {
            return;
        }

        Debug.Log("Trying to pass on bomb event (in ControlPointMaster.cs): " + eventControlPoint.eventType.ToString());
        // Nothing more is done once the round timer has run out.
        if (BaseRoundMode.GetTimer() <= 0.0f)
        {
            return;
        }
    }

    protected override void CheckForRoundOver()
    {
    }

    protected override void SendAdditionalRoundInfo()
    {
    }
}
