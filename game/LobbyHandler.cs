/*
 * Connects a UDP LitePeer to the given server under a fixed application name, joins a fixed lobby
 * once the status callback reports the connection, and turns lobby list events into
 * EventServerBrowser objects tagged with that server address. Connect must come first, since it
 * sets the peer and the names that the callbacks read. Connection errors and a full server set an
 * error message and switch the GUI to the error panel. A list-complete event disconnects the peer,
 * so each Connect yields one full room list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;

/// <summary>
/// Lobby connection that relays server browser events. Photon callbacks only arrive during
/// peer.Service(), which Update calls.
/// </summary>
public class LobbyHandler : MonoBehaviour, IPhotonPeerListener  //  IPhotonPeerListener handles the callbacks
{    
    private LitePeer peer;
	private string serverAddress;
    private string appName;
	private string lobbyName;
	
	/// <summary>
	/// Holds the time of the last Service call; starting at 0 means the first call waits until
	/// Time.time passes 0.1.
	/// </summary>
	private float nextClientServiceCall = 0;
    
    public bool isAttemptingToConnect
    {
        get
        {
            if (peer == null)
                return false;
    
            // A peer still initializing the application counts as attempting, not connected.
            return peer.PeerState == PeerStateValue.Connecting || peer.PeerState == PeerStateValue.InitializingApplication;
        }
    }

    public bool isConnected
    {
        get
        {
            if (peer == null)
                return false;
        
            return  peer.PeerState == PeerStateValue.Connected;
        }
    }

	void Update()
	{
        // Services the peer at most about every 0.1 s.
        if (peer != null && Time.time > nextClientServiceCall + 0.1f)
        {
            peer.Service();
            // The interval runs from the actual call time, so at 60 fps (frames about 0.0167 s
            // apart) Service runs roughly every 0.117 s.
            nextClientServiceCall = Time.time;
        }
	}

	public void Connect(string _serverAddress)
	{
		serverAddress = _serverAddress;
		appName = "BeGoneServer";
		lobbyName = "BeGone_lobby";
		
        // The names are set before the peer exists because OnStatusChanged and OnEvent read
        // lobbyName and serverAddress.
        peer = new LitePeer(this, ConnectionProtocol.Udp);
        peer.Connect(serverAddress, appName);			
	}
	
	void OnDestroy()
	{
		// If the peer is already null, Disconnect does nothing, so this is harmless after a
		// list-complete event.
		Disconnect();
	}

    public void Disconnect()
    {
        if (peer != null)
        {
            peer.Disconnect();
            // Clearing the peer stops Update from servicing it and makes both state properties
            // report false.
            peer = null;
            DebugReturn("User Disconnected");
        }
    }

    #region Photon Callbacks

    /// <summary>
    /// Both DebugReturn overloads discard their text, so every logging call here produces no
    /// output.
    /// </summary>
    public void DebugReturn(string str)
    {
    }

    public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string str)
    {
    }

    public virtual void OnOperationResponse(OperationResponse operationResponse)
    {
		if(Application.isEditor)
			DebugReturn(string.Format("OnOperationResponse: {0}", operationResponse));
    }

    public virtual void OnStatusChanged(StatusCode statusCode)
    {
        DebugReturn(string.Format("OnStatusChanged: {0}", statusCode));
        switch (statusCode)
        {
            case StatusCode.Connect:                
                DebugReturn("Connect(ed)");
                // The lobby is joined once the connection is up.
                peer.OpJoin(lobbyName);
                break;

            case StatusCode.Disconnect:
                DebugReturn("Disconnect(ed) peer.state: " + peer.PeerState);
                break;

            case StatusCode.ExceptionOnConnect:
                DebugReturn("Exception_Connect(ed) peer.state: " + peer.PeerState);
                GuiError.errorMessage = "Problem connecting with the server.\n[1]";
                GuiPanels.SetActivePanel(GuiPanels.Panel.Error);
                break;

            case StatusCode.Exception:
                DebugReturn("Exception(ed) peer.state: " + peer.PeerState);
                GuiError.errorMessage = "Problem connecting with the server.\n[2]";
                GuiPanels.SetActivePanel(GuiPanels.Panel.Error);
                break;			
					
			case StatusCode.DisconnectByServerUserLimit:
				GuiError.errorMessage = "Server capacity reached! Please try back in a few minutes.\n\nGuess we are popular :)";
                GuiPanels.SetActivePanel(GuiPanels.Panel.Error);
                break;
				
            default:
                DebugReturn("PeerStatusCallback: " + statusCode);
                break;
        }
    }

    public virtual void OnEvent(EventData eventData)
    {
        this.DebugReturn("eventCode: " + eventData.Code + " Ev: " + eventData.ToStringFull());
		
		switch(eventData.Code)
		{			
		// Codes 251 and 252 are forwarded as server browser events. Every hashtable value must be
		// a string or the cast throws.
		case (byte)EventServerBrowser.Type.EventListChanges:
		case (byte)EventServerBrowser.Type.EventListComplete:
			System.Collections.Hashtable message = (System.Collections.Hashtable)eventData[(byte)LiteOpKey.Data];
			this.DebugReturn("Ev: " + eventData.Code + " Data: " + eventData.ToStringFull());
				
            Dictionary<string, string> data = new Dictionary<string, string>();
			// Keys are cast to string by the foreach, so a non-string key throws too.
			foreach(string key in message.Keys)
			{
				data.Add(key, (string)message[key]);
			}
			
			// The object is not kept, so anything it does happens in its constructor.
			new EventServerBrowser((EventServerBrowser.Type)eventData.Code, data, serverAddress);

			break;
		}
		
		// Event 252 ends the session after it has been forwarded.
		if(eventData.Code == (byte)EventServerBrowser.Type.EventListComplete)
		{
			// This runs inside a callback from peer.Service, and afterwards the peer is null.
			Disconnect();
		}

    }

    #endregion Photon Callbacks
}
