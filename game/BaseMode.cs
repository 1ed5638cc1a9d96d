/*
 * Base for mode state objects; each instance subscribes its OnEventMatchOver override to the
 * global event manager when constructed.
 */
using UnityEngine;

public abstract class BaseMode
{
	public BaseMode()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventMatchOver>(OnEventMatchOver);
	}
	
	protected abstract void OnEventMatchOver(EventMatchOver eventMatchOver);
}
