/*
 * Round mode for control point play, using GameSettingsManager.controlPointRoundTime as its round
 * length. Beyond the base class's round handling, it adopts the timer carried by control point
 * events from the master player, except start and stop capture events, which carry no timer change
 * for it. Its own round start and round over handlers are separate subscriptions that do nothing,
 * so the base class handlers still apply the state changes.
 */
using UnityEngine;

public class ControlPointMode : BaseRoundMode
{
	public enum ControlPointEventType : byte
	{
		SwatCapture,
		MilitiaCapture,
		StartCapture,
		StopCapture,
		Sync,
		TimeLeft
	}
	
	private static ControlPointMode instance;
	
	public ControlPointMode()
		: base(GameSettingsManager.controlPointRoundTime)
	{
		instance = this;
		
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventControlPoint>(OnEventControlPoint);
		eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
		eventManager.AddListener<EventRoundOver>(OnEventRoundOver);
	}
	
	private void OnEventControlPoint(EventControlPoint eventControlProgress)
	{
		// Only the master player's control point events set the countdown.
		if (eventControlProgress.playerId != PhotonHelper.MasterPlayer.playerId) return;
		
		if (eventControlProgress.eventType == ControlPointEventType.StartCapture || eventControlProgress.eventType == ControlPointEventType.StopCapture)
		{
			// Don't care
			return;
		}
		
		Timer = eventControlProgress.timer;
	}
	
	private void OnEventRoundStart(EventRoundStart eventRoundStart)
	{
	}
	
	private void OnEventRoundOver(EventRoundOver eventRoundOver)
	{
	}
}
