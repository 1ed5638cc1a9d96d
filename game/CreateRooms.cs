/*
 * Fills a UI grid with one row per server room from the server list, then opens a LobbyHandler to
 * each distinct server address to collect per-room player counts. Refresh starts RefreshCoroutine,
 * which loads the list on the first pass only, connects to every address and waits until no
 * handler is still connecting or connected. Lobby replies arrive as EventServerBrowser events and
 * update the rows found by their ip-plus-room-name key. The static isRefreshing flag blocks
 * overlapping refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System;

public class CreateRooms : MonoBehaviour
{
	public RoomDetailsWindow roomDetailsWindow;
	public UILabel totalPlayersOnlineLabel;
	public RoomRowManager roomRowManager;
	public GameObject loadingGroup;
	
private UIGrid _grid;
	private int _totalPlayers;
	
private bool _calculatePlayers = false;
	public static bool isRefreshing = false;
	
private bool _isRegistered = false;
	/// <summary>
	/// Rows are keyed by GetKey, the server ip joined to the room's network name; two rooms that
	/// give the same key make Dictionary.Add throw.
	/// </summary>
	private Dictionary<string, ServerRoomRow> _rows = new Dictionary<string, ServerRoomRow>();
	private List<LobbyHandler> _lobbyHandlers = new List<LobbyHandler>();
	private List<string> _favoritedIPs = new List<string>();
	
void Start()
	{
		EventManagerFactory.GetEventManager().AddListener<EventPanels>(OnEventPanels);
		EventManagerFactory.GetEventManager().AddListener<EventServerBrowser>(OnEventServerBrowser);
		EventManagerFactory.GetEventManager().AddListener<LocalEventRefreshServer>(OnLocalEventRefreshServer);
		EventManagerFactory.GetEventManager().AddListener<LocalEventStopRefreshing>(OnLocalEventStopRefreshing);
		_grid = this.GetComponent<UIGrid>();
		loadingGroup.SetActive(false);
		ClearAllRows();
		totalPlayersOnlineLabel.text = "Players Online: - - - -";
	}
	
void OnEventPanels(EventPanels evnt)
	{
		if(evnt.panel == GuiPanels.Panel.ServerBrowser)
			Refresh();
		else
			new LocalEventStopRefreshing();
	}
	
public void Refresh()
	{
		// Returns while any refresh is running, including a single-server one started by
		// OnLocalEventRefreshServer.
		if(isRefreshing == true)
			return;
		_totalPlayers = 0;
		isRefreshing = true;
		_calculatePlayers = true;
		StartCoroutine(RefreshCoroutine());
	}
	
IEnumerator RefreshCoroutine()
	{
		roomDetailsWindow.OnClear();
		loadingGroup.SetActive(true);
		
		while(!ArenaManager.initialized)
			yield return new WaitForSeconds(.1f);
		
		// The server list and its rows are built only on the first refresh; later refreshes reuse
		// _favoritedIPs and only poll the lobbies again.
		if(!_isRegistered)
		yield return StartCoroutine(LoadServerList());
		
		ClearLobbyHandlers();
		
		foreach(string temp in _favoritedIPs)
		{
			ConnectToLobby(temp);
		}
		
		yield return StartCoroutine(WaitForLobbyHandlers());
		
		loadingGroup.SetActive(false);
		_grid.Reposition();
		SendMessage("Filter");
		_calculatePlayers = false;
	}
	
void OnLocalEventRefreshServer(LocalEventRefreshServer evnt)
	{
		isRefreshing = true;
		ConnectToLobby(evnt.serverIp);
		StartCoroutine(WaitForLobbyHandlers());
	}
	
void OnLocalEventStopRefreshing(LocalEventStopRefreshing evnt)
	{
		// Resetting isRefreshing matters here, because otherwise every later Refresh call would
		// return at once.
		StopAllCoroutines();
		loadingGroup.SetActive(false);
		ClearLobbyHandlers();
		isRefreshing = false;
	}
	
	IEnumerator LoadServerList()
	{
		// Refilled from the server list: one address per distinct server, each polled for counts.
		_favoritedIPs = new List<string>();
		ClearAllRows();

		NPlay_ServerListResponse serverResponse = new NPlay_ServerListResponse();
		yield return StartCoroutine(NPlay_Services.Servers.GetServerList(serverResponse));
		
		
		yield return StartCoroutine(LoadServersFromResponse(serverResponse));
		
		_grid.Reposition();
		SendMessage("Filter");
		
		_isRegistered = true;
	}
	
IEnumerator LoadServersFromResponse(NPlay_ServerListResponse serverListResponse)
	{
		foreach(ServerInfo serverInfo in serverListResponse.data)
		{
			CreateRoomRow(serverInfo);
		}
		
		yield break;
	}
	
/// <summary>
/// Checks every 0.05 seconds and ends only when no handler is connecting or connected; with no
/// handlers it ends after the first check. The handlers are then destroyed and isRefreshing is
/// cleared.
/// </summary>
IEnumerator WaitForLobbyHandlers()
	{
		bool isWaiting = true;
		
		while(isWaiting)
		{
			yield return new WaitForSeconds(.05f);
			
			bool canContinue = true;

			foreach(LobbyHandler temp in _lobbyHandlers)
			{
				if(temp.isAttemptingToConnect || temp.isConnected)
				{
					canContinue = false;
					break;
				}
			}
			
			if(canContinue)
				isWaiting = false;
		}
		
		ClearLobbyHandlers();
		isRefreshing = false;
	}
	
// disconnects all lobby handlers
	void ClearLobbyHandlers()
	{
		if(_lobbyHandlers == null)
			return;
		foreach(LobbyHandler temp in _lobbyHandlers)
		{
			temp.Disconnect();
			Destroy(temp.gameObject);
		}
		_lobbyHandlers.Clear();
	}
	
void ClearAllRows()
	{
		// Child 0 is taken each time, so the loop ends only if RemoveRow moves the row off this
		// transform; other children are unparented first because Destroy is deferred to frame end
		// and would leave childCount unchanged.
		while(transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			if(child.GetComponent<ServerRoomRow>() != null)
				roomRowManager.RemoveRow(child.gameObject);
			else
			{
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
		
		_rows.Clear();
	}
	
void CreateRoomRow(ServerInfo serverInfo)
	{
		GameObject rowObject = roomRowManager.GetRow();
		ServerRoomRow serverRoomRow = rowObject.GetComponent<ServerRoomRow>();
		serverRoomRow.serverRoom.serverInfo = serverInfo;
		if(!_favoritedIPs.Contains(serverInfo.ip))
			_favoritedIPs.Add(serverInfo.ip);
		serverRoomRow.serverRoom.hasPlayerCount = false;
		serverRoomRow.serverRoom.playerCount = 0;
		serverRoomRow.Initialize();
		// Example: ip "host1" with network room name "Arena" gives the key "host1Arena", the same
		// key OnEventServerBrowser builds from serverIP and the reply's room name.
		_rows.Add(GetKey(serverRoomRow.serverRoom), serverRoomRow);
		serverRoomRow.NameLabels();
		
		// Hooking the row to the parent's draggable panel lets drags on a row scroll the list, and
		// the row's button messages are sent to this object.
		UIDraggablePanel parentDraggablePanel = transform.parent.GetComponent<UIDraggablePanel>();
		UIDragPanelContents dragPanelContents = rowObject.GetComponent<UIDragPanelContents>();
		dragPanelContents.draggablePanel = parentDraggablePanel;
		
		foreach(UIButtonMessage buttonMessage in rowObject.GetComponents<UIButtonMessage>())
		{
			buttonMessage.target = gameObject;
		}
	}
	
void ConnectToLobby(string ip)
	{
		GameObject lobbyHandlerObject = new GameObject("Lobby Handler");
		LobbyHandler lobbyHandler = lobbyHandlerObject.AddComponent<LobbyHandler>();
		lobbyHandler.Connect(ip);
		_lobbyHandlers.Add(lobbyHandler);
	}
	
//If refreshing player count set updated information and refilter
	void OnEventServerBrowser(EventServerBrowser evnt)
	{
		loadingGroup.SetActive(false);
		foreach(KeyValuePair<string, string> data in evnt.gameList)
		{
			int players = 0;
			// A value that does not parse leaves players at 0, and the row is still marked as
			// having a count of 0.
			if(int.TryParse(data.Value, out players))
			{
				if(_calculatePlayers)
					_totalPlayers += players;
			}
			string key = GetKey(evnt.serverIP, data.Key);
			
			if(_rows.ContainsKey(key))
			{
				ServerRoomRow temp = _rows[key];
				temp.serverRoom.playerCount= players;
				temp.serverRoom.hasPlayerCount = true;
				temp.NameLabels();
			}
		}
		// Once a server's list is complete, any of its rooms that got no reply is shown as 0
		// players, so none stays without a count.
		if(evnt.type == EventServerBrowser.Type.EventListComplete)
		{
			foreach(ServerRoomRow value in _rows.Values)
			{
				if(!value.serverRoom.hasPlayerCount && value.serverRoom.serverInfo.ip == evnt.serverIP)
				{
					value.serverRoom.playerCount = 0;
					value.serverRoom.hasPlayerCount = true;
					value.NameLabels();
				}
			}
		}
		if(_calculatePlayers)
		{
			SendMessage("Filter");
			// For example, replies of "3" and "5" during one full refresh show "Players Online:
			// 8"; single-server refreshes alone leave the label unchanged.
			totalPlayersOnlineLabel.text = "Players Online: " + _totalPlayers;
		}
	}
	
string GetKey(ServerRoom serverRoom)
	{
		return serverRoom.serverInfo.ip + serverRoom.GetRoomNameNetwork();
	}
	
string GetKey(string serverIP, string roomName)
	{
		return serverIP + roomName;
	}
}
