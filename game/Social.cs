/*
 * Builds and dispatches chat, round-stat, vote-kick, friend and other interface events. The
 * network events pair GetInfo and SetInfo on shared byte keys. Like the local events, they
 * dispatch from their value constructor to the player's manager and then to the global one.
 * Received network events are rebuilt from a Hashtable and delivered with Dispatch. An event built
 * while another dispatch is running is queued by EventManager and delivered after the current one.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Has all social events
/// </summary>
public class EventChatMessage:NetworkEvent
{
     public EventChatMessage(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventChatMessage(int playerId,string message,bool isTeamChat):base(playerId)
	{
		this.message = message;
		this.isTeamChat = isTeamChat;
		
		//check if profane
		string filteredMessage = CoreAssets.Profanity.Filter(message);
		// A message the profanity filter would change is never dispatched. For example, if Filter
		// returns a masked copy, the strings differ and the constructor returns with the fields
		// already set. The Hashtable constructor makes no such check.
		if(filteredMessage != message)
			return;
		
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, message);
        info.Add((byte)1, isTeamChat);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        message = (string)newInfo[(byte)0];
        isTeamChat = (bool)newInfo[(byte)1];

    }

	public string message;
	public bool isTeamChat;
}

/// <summary>
/// Signals whether a player is typing, and in which chat, as a network event with two bools.
/// </summary>
public class EventChatTyping:NetworkEvent
{
     public EventChatTyping(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventChatTyping(int playerId,bool isTyping,bool isTeamChat):base(playerId)
	{
		this.isTyping = isTyping;
		this.isTeamChat = isTeamChat;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, isTyping);
        info.Add((byte)1, isTeamChat);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        isTyping = (bool)newInfo[(byte)0];
        isTeamChat = (bool)newInfo[(byte)1];
    }

	public bool isTyping;
	public bool isTeamChat;
}

public class LocalEventServerMessage : LocalEvent
{
	public string message;

	/// <summary>
	/// Always dispatched under the local player's id.
	/// </summary>
	public LocalEventServerMessage(string message):base(PhotonHelper.LocalPlayerId)
	{
		this.message = message;
		DispatchThisEvent(this);

	}

}

// show the message in log for all players when setting is changed 
public class EventGameplayOption : LocalEvent
{
	public string key = string.Empty;
	public string value = string.Empty;
	/// <summary>
	/// Player id -1 sends this through a manager created for id -1 as well as through the global
	/// manager, unless the local id is itself -1.
	/// </summary>
	public EventGameplayOption(string key, string value) : base(-1)
	{
		this.key = key;
		this.value = value;
		DispatchThisEvent(this);
	}
}

//friends events
public class LocalEventFriendJoined : LocalEvent
{
    public string nickName;
	public string serverName;
	public string server;
    /// <summary>
    /// Dispatched to the manager for the given id and then to the global one, like the two friend
    /// events below.
    /// </summary>
    public LocalEventFriendJoined(int playerId, string nickName, string serverName, string server)
        : base(playerId)
    {
        this.nickName = nickName;
		this.serverName = serverName;
		this.server = server;
        this.DispatchThisEvent(this);
    }
}

//friends events
public class LocalEventFriendLeft : LocalEvent
{
    public LocalEventFriendLeft(int playerId)
        : base(playerId)
    {
        this.DispatchThisEvent(this);
    }
}

//friends events
public class LocalEventFriendUpdate : LocalEvent
{
	public string serverName;
	public string server;
	
	public LocalEventFriendUpdate(int playerId, string serverName, string server)
		: base(playerId)
	{
		this.serverName = serverName;
		this.server = server;
		this.DispatchThisEvent(this);
	}
}

/// <summary>
/// Sends one round statistic about playerA. The stat value is an object and must box a float or an
/// int to be serialized.
/// </summary>
public class EventRoundStat : NetworkEvent

{
     public EventRoundStat(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventRoundStat(int playerId,int playerA,RoundStatEnum roundStatEnum,object stat):base(playerId)
	{
		this.playerA = playerA;
		this.roundStatEnum = roundStatEnum;
		this.stat = stat;
		
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, playerA);
        info.Add((byte)1, (byte)roundStatEnum);

		// Only float and int stats are written on key 2. Any other type logs an error and leaves
		// key 2 out, so SetInfo on the receiving side reads null for stat. A null stat makes
		// GetType throw here.
		if(typeof(float)==stat.GetType())
		{
			info.Add((byte)2, (float)stat);
		}
		else if(typeof(int)==stat.GetType())
		{
			info.Add((byte)2, (int)stat);
		}
		else
		{
			Debug.LogError("Unsupported type");
		}

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        playerA = (int)newInfo[(byte)0];
        roundStatEnum = (RoundStatEnum)(byte)newInfo[(byte)1];
        // The stat keeps its boxed type, float or int, so readers must cast to the type that was
        // sent.
        stat = newInfo[(byte)2];

    }

	public int playerA;
	public RoundStatEnum roundStatEnum;
	public object stat;
}

public class EventVoteKick : NetworkEvent
{
     public EventVoteKick(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventVoteKick(int playerId,int voteKickId):base(playerId)
	{
		this.voteKickId = voteKickId;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, voteKickId);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        voteKickId = (int)newInfo[(byte)0];
    }

    public int voteKickId;
}

public class EventVoteKickUpdate : NetworkEvent
{
     public EventVoteKickUpdate(int playerId,Hashtable info):base(playerId,info)
    {
    }

	public EventVoteKickUpdate(int playerId,VoteKickStatus kickStatus,int kickData,int kickCount):base(playerId)
	{
		this.kickStatus = kickStatus;
		this.kickData = kickData;
		this.kickCount = kickCount;
		DispatchThisEvent(this);
	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        // kickStatus is narrowed to a byte here and read back through byte in SetInfo, while
        // kickData and kickCount stay ints.
        info.Add((byte)0, (byte)kickStatus);
        info.Add((byte)1, kickData);
        info.Add((byte)2, kickCount);

        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        kickStatus = (VoteKickStatus)(byte)newInfo[(byte)0];
        kickData = (int)newInfo[(byte)1];
        kickCount = (int)newInfo[(byte)2];

    }

	public VoteKickStatus kickStatus;
	public int kickData;
	public int kickCount;
}

public class LocalEventAvatarLoaded:LocalEvent
{
	public LocalEventAvatarLoaded(int playerId):base(playerId)
    {
		DispatchThisEvent(this);
    }
}

//<summary>
//Called after the door is closed by the ai controller
//</summary>
public class LocalEventDoorClosed : LocalEvent
{
	/// <summary>
	/// Always uses the local player's id, so it reaches the local player's manager and the global
	/// one.
	/// </summary>
	public LocalEventDoorClosed():base(PhotonHelper.LocalPlayerId)
	{
		DispatchThisEvent(this);
	}
}

public class LocalEventRoundStatMessage : LocalEvent
{
	public string message;
	public int playerA;
	public object stat;
	/// <summary>
	/// As a LocalEvent with no GetInfo, it carries a stat of any type, without the float-or-int
	/// limit that EventRoundStat has.
	/// </summary>
	public LocalEventRoundStatMessage(int playerId,string message,int playerA,object stat):base(playerId)
    {
        this.message = message;
		this.playerA = playerA;
		this.stat = stat;
        DispatchThisEvent(this);
    }
}

public class LocalEventScoreboardChanged : LocalEvent
{
	public LocalEventScoreboardChanged(int playerId):base(playerId)
    {
		DispatchThisEvent(this);
    }
}

public class LocalEventSpectateChanged:LocalEvent
{
    public int targetPlayerId;
    /// <summary>
    /// targetPlayerId is only carried as data; dispatch goes to playerId's manager and to the
    /// global one.
    /// </summary>
    public LocalEventSpectateChanged(int playerId, int targetPlayerId)
        : base(playerId)
    {
        this.targetPlayerId = targetPlayerId;
        DispatchThisEvent(this);

    }
}

public class LocalEventVoteKick : LocalEvent
{
	public int voteKickId;
	public LocalEventVoteKick(int playerId,int voteKickId):base(playerId)
    {
		this.voteKickId = voteKickId;
        // base.DispatchThisEvent makes the same call the other events make, since no class shown
        // overrides it.
        base.DispatchThisEvent(this);

    }
}
