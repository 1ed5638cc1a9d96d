/*
 * Sends a change in a player's input as a network event: one action together with whether its key
 * is down or up. The value constructor dispatches at once. The Hashtable constructor restores both
 * fields through SetInfo and leaves delivery to a later Dispatch.
 */
using UnityEngine;
using System.Collections;

public class EventPlayerAction:NetworkEvent
{    
    public enum ActionTypes

    {
        MoveForward = 0,
        MoveBackward = 1,
        MoveLeft = 2,
        MoveRight = 3,
        Jump = 4,
        Running = 5,
        Sprinting = 6,
        Shooting = 7,
        Accuracy = 8,
        Reloading = 9,
        Binoculars = 10,
		RestockAmmo = 11,
		Slot_0 = 12,
		Slot_1 = 13,
		Slot_2 = 14,
		Slot_3 = 15,
		Slot_4 = 16,
		Slot_5 = 17,
        Crouching = 18
    }

    public ActionTypes actionId;
    public bool isKeyDown;

    public EventPlayerAction(int playerId, Hashtable info)
        : base(playerId, info)
    {
    }

    public EventPlayerAction(int playerId, ActionTypes actionId, bool isKeyDown)
        : base(playerId)
    {
	    this.actionId = actionId;
	    this.isKeyDown = isKeyDown;
	    DispatchThisEvent(this);
    }

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        // The action goes out as an int, so SetInfo unboxes key 0 as int before casting it to the
        // enum. For example, Crouching travels as 18.
        info.Add((byte)0, (int)actionId);
        info.Add((byte)1, isKeyDown);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        actionId = (ActionTypes)((int)newInfo[(byte)0]);
        isKeyDown = (bool)newInfo[(byte)1];
    }

    /// <summary>
    /// Appends the action and the key state to the base text, for logging.
    /// </summary>
    public override string ToString()
    {
        return base.ToString() + " Action:" + actionId + " isKeyDown:" + isKeyDown;
    }
}
