using UnityEngine;

/// <summary>
/// Local only: a fired shot of the sender arrived from the network; dispatched on construction.
/// </summary>
public class EventOnReceivePlayerFired : LocalEvent
{
	public int senderId;

	public EventOnReceivePlayerFired(int senderId) : base(senderId)
	{
		this.senderId = senderId;
		DispatchThisEvent(this);
	}
}
