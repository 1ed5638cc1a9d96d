/*
 * Base for per-mode master logic: the constructor subscribes the four abstract handlers to the
 * global event manager, passing true as the second argument, and GameModeManager calls Update each
 * frame. GameModeManager assigns scoreboard only after construction, so it is null until then.
 */
using UnityEngine;

public abstract class BaseMaster
{
	public GuiScoreboardTab scoreboard;

	protected abstract void OnEventPlayerJoinedLate(EventPlayerJoined eventPlayerJoined);
	protected abstract void OnEventJoinTeamLate(EventJoinTeam eventJoinTeam);
	protected abstract void OnEventDeathLate(EventDeath eventDeath);
	protected abstract void OnEventPlayerLeftLate(EventPlayerLeft eventPlayerLeft);
	public abstract void Update();
	
	public BaseMaster()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventPlayerJoined>(OnEventPlayerJoinedLate, true);
		eventManager.AddListener<EventJoinTeam>(OnEventJoinTeamLate, true);
		eventManager.AddListener<EventDeath>(OnEventDeathLate, true);
		eventManager.AddListener<EventPlayerLeft>(OnEventPlayerLeftLate, true);
	}
}
