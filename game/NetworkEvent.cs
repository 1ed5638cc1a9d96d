using UnityEngine;
using System.Collections;

/// <summary>
/// All network events derive from this. This makes sure we only dispatch LOCAL
/// events when the event comes from the network. It saves coding each dispatch
/// based upon whether the player is a local or networked player.
/// </summary>
public abstract class NetworkEvent:LocalEvent, INetworkSerializable
{
    public abstract Hashtable GetInfo();

    public abstract void SetInfo(Hashtable newInfo);

    public abstract void Dispatch();

    protected NetworkEvent(int playerId)
        : base(playerId)
    { 
    
    }
    protected NetworkEvent(int playerId, Hashtable info)
        : base(playerId)
    {
        // Virtual call from a base constructor: the derived SetInfo runs before the derived
        // constructor body and field initialisers of derived classes have already run.
        this.SetInfo(info);
    }
}
