/*
 * Local events for the server list. One carries a full or changed game list under player id -1.
 * The others request a refresh of one server, or a stop to refreshing, under the local player's
 * id. Each event dispatches from its constructor, so creating one is enough to notify listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventServerBrowser : LocalEvent
{
	public enum Type:byte
	{
		EventListComplete = 252,
		EventListChanges =251,
	};

	public EventServerBrowser.Type type;
	
	public Dictionary<string,string> gameList;

	public string serverIP;

	public EventServerBrowser(EventServerBrowser.Type type,Dictionary<string,string> gameList,string serverIP):base(-1)
	{
		this.type = type;
		this.gameList = gameList;
		this.serverIP = serverIP;
		DispatchThisEvent(this);
	}
}

public class LocalEventRefreshServer : LocalEvent
{
    public string serverIp;
	public LocalEventRefreshServer(string serverIp):base(PhotonHelper.LocalPlayerId)
    {
        this.serverIp = serverIp;
		DispatchThisEvent(this);

    }
}

public class LocalEventStopRefreshing : LocalEvent
{
    public LocalEventStopRefreshing()
        : base(PhotonHelper.LocalPlayerId)
    {
        DispatchThisEvent(this);

    }
}
