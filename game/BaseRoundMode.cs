/*
 * Holds the round state and countdown that every client keeps in step by applying the same round
 * events, and exposes them through static getters on the most recently constructed instance. The
 * Timer setter stores an absolute deadline and the getter returns the seconds left, never below 0:
 * setting 10 at Time.time 50 stores 60, and reading at 57 gives 3, at 62 gives 0. Each event
 * handler sets the new state and a fresh countdown together.
 */
using UnityEngine;

public abstract class BaseRoundMode : BaseMode
{
	public enum RoundState : byte
	{
		Waiting = 0,
		RoundStart = 1,
		InProgress = 2,
		RoundOver = 3,
		MatchOver = 4
	}
	
	/// <summary>
	/// The static getters dereference this, so a mode must be constructed before any of them is
	/// called.
	/// </summary>
	private static BaseRoundMode instance;
	
	private readonly float roundTime;
	private byte lastWinningTeam;
	private int matchWinningTeam;
	
	public BaseRoundMode(float roundTime)
	{
		instance = this;
		
		// roundState starts at its default, Waiting, with a 100 second countdown.
		Timer = 100;
		
		this.roundTime = roundTime;
		
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
		eventManager.AddListener<EventRoundOver>(OnEventRoundOver);
		eventManager.AddListener<EventRoundStatus>(OnEventRoundStatus);
		eventManager.AddListener<EventRoundWaiting>(OnEventRoundWaiting);
	}
	
	private float timer;
	public float Timer
	{
		set
		{
			timer = Time.time + value;
		}
		get
		{
			float timeRemaining = Mathf.Max(0.0f, timer-Time.time);
			return timeRemaining;
		}
	}
	
	private RoundState roundState;
	
	public static RoundState GetRoundState()
	{
		return instance.roundState;
	}
	
	public static int GetLastWinningTeam()
	{
		return instance.lastWinningTeam;
	}
	
	public static int GetMatchWinningTeam()
	{
		return instance.matchWinningTeam;
	}

    public static float GetTimer()
    {
        return instance.Timer;
    }
	
	public static float GetRoundTime()
	{
		return instance.roundTime;
	}
	
	private void OnEventRoundStart(EventRoundStart eventRoundStart)
	{
		roundState = RoundState.RoundStart;
		// The start countdown comes from the master's event, so every client counts down the same
		// length.
		Timer = eventRoundStart.timer;
	}
	
	private void OnEventRoundOver(EventRoundOver eventRoundOver)
	{
		roundState = RoundState.RoundOver;
		Timer = GameSettingsManager.mapEndTime;
		
		lastWinningTeam = eventRoundOver.winningTeam;
	}
	
	private void OnEventRoundWaiting(EventRoundWaiting eventRoundWaiting)
	{
		roundState = RoundState.Waiting;
		Timer = 100; // Just set it really high..
	}
	
	private void OnEventRoundStatus(EventRoundStatus eventRoundStatus)
	{
		roundState = eventRoundStatus.roundState;
		// Adopts the master's state and remaining time in full, as sent to late joiners.
		Timer = eventRoundStatus.timer;
	}
	
	protected override void OnEventMatchOver(EventMatchOver eventMatchOver)
	{
		roundState = RoundState.MatchOver;
		// The countdown until BaseRoundMaster starts the next match comes from
		// GameSettingsManager.mapCycle.
		Timer = GameSettingsManager.mapCycle;
		
		matchWinningTeam = eventMatchOver.winningTeam;
	}
}
