/// <summary>
/// Base for every event: it stores the owning player id and delivers each event first to that
/// player's manager, then to the global one.
/// </summary>
public abstract class LocalEvent
{
    public int playerId;

    protected LocalEvent(int playerId)
    {
        this.playerId = playerId;
    }

	//dispatches this event
	protected virtual void DispatchThisEvent<T>(T derivedEvent) where T:LocalEvent
	{
        EventManagerFactory.GetEventManager(playerId).Dispatch(derivedEvent);
		EventManagerFactory.GetEventManager().Dispatch(derivedEvent);
	}
}
