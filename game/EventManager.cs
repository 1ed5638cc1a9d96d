using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Delivers typed events to callbacks, keyed by the event type's short name, so two event classes
/// with the same name in different namespaces share listeners.
/// </summary>
public class EventManager
{

	// Contains a list of listeners
    private Dictionary<string, Dictionary<int, object>> listenerList = new Dictionary<string, Dictionary<int, object>>();

	// Contains a list of events
	private Queue<LocalEvent> eventQueue = new Queue<LocalEvent>();

	public EventManager()
	{}

	/// <summary>
	/// Callbacks receive the concrete event type they were registered for.
	/// </summary>
	public delegate void CallbackFunction< T >(T e);

    /// <summary>
    /// Add event listener for this event
    /// </summary>
    /// <param name="callbackFunction">Callback to call</param>
    public void AddListener<T>(CallbackFunction<T> callbackFunction)
    {
        AddListener(callbackFunction, false);
    }

    /// <summary>
    /// Add event listener for this event
    /// </summary>
    /// <param name="callbackFunction"></param>
    /// <param name="callLate">Will the callback be called on FullUpdate - after all PlayerControllers have finished.</param>
    public void AddListener<T>(CallbackFunction<T> callbackFunction, bool callLate)
    {
        // Only the short type name is used, so listeners for a base type do not receive derived
        // events.
        Type eventType = typeof(T);

        // Check if container for this event type exists - create if not
		if(!listenerList.ContainsKey(eventType.Name))
			listenerList.Add(eventType.Name,new Dictionary<int,object>());

		Dictionary<int, object> callbackCollection = listenerList[eventType.Name];

        // Duplicate registrations of the same target and method collide on this key and are
        // ignored, so the first callLate setting wins.
        int hashCode = getCallbackFunctionHashCode(callbackFunction);

		if(!callbackCollection.ContainsKey(hashCode))
        {
            CallbackInfo callbackInfo = new CallbackInfo();
            // Only a weak reference to the target is kept, so a registered listener does not keep
            // its object alive; dead targets are pruned during dispatch.
            callbackInfo.instance = new System.WeakReference(callbackFunction.Target, true);
            callbackInfo.methodInfo = callbackFunction.Method;
            callbackInfo.callLate = callLate;
            callbackCollection.Add(hashCode, callbackInfo);
        }
    }

    /// <summary>
    /// Remove event listener for this event
    /// </summary>
    public void RemoveListener<T>(CallbackFunction<T> callbackFunction)
    {
        Type eventType = typeof(T);

		if(listenerList.ContainsKey(eventType.Name))
        {
            //Listeners for the event exist
			Dictionary<int, object> callbackCollection = listenerList[eventType.Name];

            int hashCode = getCallbackFunctionHashCode(callbackFunction);

            //check the function is in the list
			if(callbackCollection.ContainsKey(hashCode))
            {
                //remove the entry
				callbackCollection.Remove(hashCode);
            }
        }
    }

    /// <summary>
    /// Does function have listener?
    /// </summary>
    /// <param name="callbackFunction"></param>
    /// <returns></returns>
    public bool HasListener<T>(CallbackFunction<T> callbackFunction)
    {
        Type eventType = typeof(T);

		if(listenerList.ContainsKey(eventType.Name))
        {
            //Listeners for the event exist
			Dictionary<int, object> callbackCollection = listenerList[eventType.Name];

            int hashCode = getCallbackFunctionHashCode(callbackFunction);

            //check the function is in the list
			if(callbackCollection.ContainsKey(hashCode))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets a unique hash code
    /// </summary>
    /// <param name="callbackFunction">Callback function.</param>
    /// <returns>
    /// Hash code.
    /// </returns>
    private int getCallbackFunctionHashCode<T>(CallbackFunction<T> callbackFunction)
    {
        // Two different target and method pairs can produce the same sum, so the second would be
        // skipped when added or removed in place of the first.
        int hashCode = callbackFunction.Target.GetHashCode() + callbackFunction.Method.GetHashCode(); //create a pseudo-unique code - target hash is unique within appdomain, the method is a singleton

        return hashCode;
    }

	//gets the total number of event listeners for this event
	public int TotalEventListeners<T>()
	{
		Type eventType = typeof(T);

		if(listenerList.ContainsKey(eventType.Name))
		{
			Dictionary<int, object> callbackCollection = listenerList[eventType.Name];
			return callbackCollection.Count;
		}
		return 0;
	}


	//
	//Executes all in the event queue
	//
	public void Dispatch<T>(T newEvent) where T:LocalEvent
	{
		// Re-entrant calls from inside a callback only enqueue; the outermost call drains the
		// queue, so nested events run after the current one finishes, in order.
		eventQueue.Enqueue(newEvent);

        //if an event is already being dispatched - return
        if (eventQueue.Count > 1)
            return;
            
        //dispatch all events on the queue until we've processed them all
        while (eventQueue.Count > 0)
        {
            // Peek rather than dequeue keeps Count above one while dispatching, which is what
            // makes nested calls return early.
            LocalEvent eventToDispatch = eventQueue.Peek();

			//does event have listeners
			if(listenerList.ContainsKey(eventToDispatch.GetType().Name))
			{
                // dispatch early events
                DispatchEvent(eventToDispatch, callLate: false);
				
				//then late
                DispatchEvent(eventToDispatch, callLate: true);
			}
			
			//dispatched all, no longer needed
            eventQueue.Dequeue();
        }
	}


    private void DispatchEvent(LocalEvent eventToDispatch, bool callLate)
    {
        string eventName = eventToDispatch.GetType().Name;

        // A listener may have called Reset earlier in this dispatch: no listener is left.
        if (!listenerList.ContainsKey(eventName))
            return;

        List<int> callbacksToRemove = new List<int>();

        // Iterates over a copy so callbacks may add or remove listeners without breaking the
        // enumeration.
        Dictionary<int, object> callbackCollection = new Dictionary<int, object>(listenerList[eventName]);

        //go through all callbacks and call them
        foreach (KeyValuePair<int, object> entry in callbackCollection)
        {
            CallbackInfo info = entry.Value as CallbackInfo;

            // info is read here before the null check below, so an entry that is not a
            // CallbackInfo throws here.
            if (info.callLate != callLate)
                continue;

            //check if callback is still valid
            if (info != null && info.instance.IsAlive && info.instance.Target != null && !info.instance.Target.Equals(null))
            {
                MethodInfo methodInfo = info.methodInfo;
                object[] callbackParams = new object[] { eventToDispatch };

                //try catch because the callback might crash
                try
                {
                    // Reflection wraps callback exceptions in TargetInvocationException, which is
                    // why the base exception is examined below.
                    methodInfo.Invoke(info.instance.Target, callbackParams);
                }
                catch (Exception e)
                {
                    //there might have been a destroyed unity object involved - if this is the case, remove listener
                    if (e.GetBaseException().GetType() == typeof(UnityEngine.MissingReferenceException))
                    {
                        //remove the event from those being processed
                        callbacksToRemove.Add(entry.Key);
                    }
                    else
                        Debug.LogError(e.GetBaseException());
                }
            }
            else
            {
                //callback doesn't exist, remove it from the callback collection
                callbacksToRemove.Add(entry.Key);
            }
        }

        //go through all callbacks to remove and remove them from the collection
        // Removal uses the live collection, so listeners added during dispatch are kept; after a
        // Reset during the callbacks there is none.
        if (!listenerList.TryGetValue(eventName, out callbackCollection))
            return;
        foreach (int callback in callbacksToRemove)
            callbackCollection.Remove(callback);
    }

    /// <summary>
    /// Clears all event listeners
    /// </summary>
    public void Reset()
    {
		// Swaps in a new dictionary rather than clearing, so an in-progress DispatchEvent still
		// holds its old collection copy.
		listenerList = new Dictionary<string, Dictionary<int, object>>();
    }

    protected class CallbackInfo
    {
        public WeakReference instance;
        public MethodInfo methodInfo;
        public bool callLate;

        public CallbackInfo() { }

    }    
}
