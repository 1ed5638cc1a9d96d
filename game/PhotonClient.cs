/*
 * Runs the client side of a Photon Lite game session. On start it checks the weapon and attachment
 * JSON against stored MD5 hashes, loads game data, then opens a UDP peer. All network callbacks
 * arrive inside peer.Service, which Update calls on a throttled timer; that call delivers
 * OnStatusChanged, OnOperationResponse and OnEvent. A Connect status sends a Join, and the Join
 * response stores the local actor number and subscribes the sending handlers to the local
 * EventManager, which then turn local events into RaiseEvent operations through
 * DispatchNetworkEvent. Incoming events become NetworkEvent objects and are dispatched, while the
 * player table lives in PhotonHelper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using Hashtable = System.Collections.Hashtable;
 
public class PhotonClient : MonoBehaviour, IPhotonPeerListener {

    /// <summary>
    /// Codes used on the wire: incoming event codes are matched against these values in OnEvent,
    /// and outgoing events are raised with them. Delivery is decided by the reliable flag each
    /// sending handler passes to DispatchNetworkEvent.
    /// </summary>
    private enum PhotonEvent : int
    {
        // Send
        PlayerInfo              = 101, // Reliable
        PlayerAction            = 102, // Reliable
        PlayerMoved             = 103, // Unreliable
        Death                   = 104, // Reliable
        CameraMoved             = 105, // Unreliable
        PlayerFiredBullet       = 106, // Reliable
        PlayerDamage            = 107, // Reliable
        ChatMessage             = 108, // Reliable
        ChatTyping              = 109, // Unreliable
        RoundStart              = 110, // Reliable
        RoundOver               = 111, // Reliable
        JoinTeam                = 112, // Reliable
        RoundStatus             = 113, // Reliable
        RoundWaiting            = 114, // Reliable
        MatchOver               = 115, // Reliable
        PlayerPing              = 116, // Unreliable
        SlotWeaponInfo          = 117, // Reliable
        PurchaseWeapon          = 118, // Reliable
        SyncAmmo                = 119, // Unreliable
        SpawnPhysicsNade        = 120, // Reliable
        Bomb                    = 121, // Reliable
        PurchaseAttachment      = 122, // Reliable
        ToggleAttachment        = 123, // Reliable
        RoundStat               = 124, // Reliable
        VoteKick                = 125, // Reliable
        VoteKickUpdate          = 126, // Reliable
    }

    /// <summary>
    /// Photon channel numbers used when raising events; Connect sets ChannelCount to 8, so values 1
    /// to 7 are in range. Movement and camera updates travel on their own channels, apart from
    /// combat, round and chat traffic.
    /// </summary>
    private readonly byte agressorChannel = (byte)1;
    private readonly byte roundChannel = (byte)2;
    private readonly byte moveChannel = (byte)3;
    private readonly byte cameraChannel = (byte)4;
    private readonly byte unimportantChannel = (byte)5;
    private readonly byte chatChannel = (byte)6;
    private readonly byte lowPriorityChannel = (byte)7;
 
 
    public static string roomName = "Server #34";
    public static string serverAddress = "gs.region.example:5050";

    /// <summary>
    /// Shared by every instance: created in Connect, handed to PhotonHelper in Start and serviced
    /// in Update.
    /// </summary>
    private static LitePeer peer;
 
    /// <summary>
    /// Set by sending handlers so Update services the peer sooner; it is static, so a send from any
    /// instance shortens the next interval.
    /// </summary>
    private static bool updatingNetwork = false;
 
    /// <summary>
    /// Time.time of the last camera update sent; OnEventCameraMoved uses it to cap those sends.
    /// </summary>
    float cameraUpdateTimeReference = 0.0f;
    /// <summary>
    /// Time.time of the last peer.Service call, and the gap in seconds that must pass before the
    /// next one.
    /// </summary>
    float networkUpdateTimeReference = 0.0f;
    float networkUpdateTimeThreshold = 0.1f;

    /// <summary>
    /// Game data checked in Start: each asset's MD5 must equal its hash string, or the game returns
    /// to the main menu.
    /// </summary>
    public TextAsset weaponsJson;
    public string weaponsJsonHash;
    public TextAsset attachmentsJson;
    public string attachmentsJsonHash;

    void Awake () {
        // Added when the object wakes, so it exists before Start runs.
        gameObject.AddComponent<VoteKickManager>();
    }
    
    IEnumerator Start()
    {
        // Keeps the game, and so the servicing of the peer, running while the window is not
        // focused.
        Application.runInBackground = true;

        // Any mismatch between a JSON asset's MD5 and its stored hash stops start-up here, before
        // any connection is made.
        if (Md5.Md5Sum(weaponsJson.text) != weaponsJsonHash || Md5.Md5Sum(attachmentsJson.text) != attachmentsJsonHash)
        {
            GuiError.errorMessage = "An fatal error occured while playing the game";
            Application.LoadLevel("MainMenu_NGUI");
            yield break;
        }

        // Weapon and attachment data load straight from the assets; the other three loaders run as
        // coroutines, so the loop below waits on all four.
        WeaponManager.LoadProperties(weaponsJson.text);
        AttachmentModel.LoadAttachmentProperties(attachmentsJson.text);

        StartCoroutine(AchievementManager.LoadProperties());
        StartCoroutine(GameSettingsManager.LoadProperties());
        StartCoroutine(RoundStatStrings.LoadProperties());
 
        // Polls every 0.1 s until no loader still reports loading; a loader that never finishes
        // keeps the client from connecting.
        while(WeaponManager.LoadingProperties() || AchievementManager.LoadingProperties() || GameSettingsManager.LoadingProperties() || RoundStatStrings.LoadingProperties())
        {
            yield return new WaitForSeconds(.1f);
        }
        
        // Connect creates the peer that PhotonHelper.Init stores, so it must come first; the
        // connection outcome arrives later in OnStatusChanged.
        Connect();

        PhotonHelper.Init(peer);
        StartCoroutine(UpdatePing());
    }

    public void Init()
    {
        try { OnEvent(null); } catch { }
        try { OnEventPlayerDamage(null); } catch { }
        try { OnEventDeath(null); } catch { }
    }

    private void SetupListeners()
    {
        // Looks up the manager for the current LocalPlayerId, so this must run after the Join
        // response sets it; before that it would use the default of -1.
        EventManager eventManager = EventManagerFactory.GetEventManager(PhotonHelper.LocalPlayerId);

      eventManager.AddListener<EventPlayerMoved>(this.OnEventPlayerMoved);
      eventManager.AddListener<EventPlayerAction>(this.OnEventPlayerAction);
      eventManager.AddListener<EventDeath>(this.OnEventDeath);
      eventManager.AddListener<EventCameraMoved>(this.OnEventCameraMoved);
      eventManager.AddListener<EventPlayerDamage>(this.OnEventPlayerDamage);
      eventManager.AddListener<EventChatTyping>(this.OnEventChatTyping);
      eventManager.AddListener<EventChatMessage>(this.OnEventChatMessage);
      eventManager.AddListener<EventPlayerInfo>(this.OnEventPlayerInfo);
      eventManager.AddListener<EventJoinTeam>(this.OnEventJoinTeam);
      eventManager.AddListener<EventPlayerPing>(this.OnEventPlayerPing);
      eventManager.AddListener<EventSlotWeaponInfo>(this.OnEventSlotWeaponInfo);
      eventManager.AddListener<EventPurchaseWeapon>(this.OnEventPurchaseWeapon);
      eventManager.AddListener<EventSyncAmmo>(this.OnEventSyncAmmo);
      eventManager.AddListener<EventSpawnPhysicsNade>(this.OnEventSpawnPhysicsNade);
      eventManager.AddListener<EventRoundStart>(this.OnEventRoundStart);
      eventManager.AddListener<EventRoundOver>(this.OnEventRoundOver);
      eventManager.AddListener<EventMatchOver>(this.OnEventMatchOver);
      eventManager.AddListener<EventRoundWaiting>(this.OnEventRoundWaiting);
      eventManager.AddListener<EventRoundStatus>(this.OnEventRoundStatus);
      eventManager.AddListener<EventBomb>(this.OnEventBomb);
      eventManager.AddListener<EventPurchaseAttachment>(this.OnEventPurchaseAttachment);
      eventManager.AddListener<EventToggleAttachment>(this.OnEventToggleAttachment);
      eventManager.AddListener<EventRoundStat>(this.OnEventRoundStat);
      eventManager.AddListener<EventVoteKick>(this.OnEventVoteKick);
      eventManager.AddListener<EventVoteKickUpdate>(this.OnEventVoteKickUpdate);
    }
 
    void OnDisable()
    {
        if (peer != null)
        {
            // Disconnects and stops the peer's thread whenever the component is disabled.
            peer.Disconnect();
            peer.StopThread();
            // Stopped, the peer calls back no more: the players go now, not at its Disconnect status.
            PhotonHelper.ClearPlayers();
        }
    }
 
    public bool Connect()
    {
        // Each call builds a new UDP peer with eight channels and replaces the static one.
        peer = new LitePeer(this, ConnectionProtocol.Udp); 
        peer.ChannelCount = (byte)8;
        peer.DebugOut = DebugLevel.OFF;

        // Library debug output is turned on only in the editor.
        if (Application.isEditor)
        {
            peer.DebugOut = DebugLevel.INFO;
        }

        // The returned bool comes straight from peer.Connect; whether the connection succeeds is
        // reported later through OnStatusChanged.
        bool connected = peer.Connect(serverAddress, "BeGoneServer");
 
        if(!connected)
        {
            return false;
        }
 
        return true;
    }

    void Update()
    {
        // Services the peer at most every 0.1 s, or every 0.05 s once a send has set
        // updatingNetwork. Example: the last service was at 2.90 and a move is sent; at 2.96 the
        // 0.05 gap has passed and Service runs, whereas without the flag it would wait until after
        // 3.00.
        if (updatingNetwork)
        {
            networkUpdateTimeThreshold = 0.05f;
        }

        if (Time.time > networkUpdateTimeReference + networkUpdateTimeThreshold)
        {
            if (peer != null)
            {
                peer.Service();
            }

            // The flag and threshold reset after each service, so one send shortens only the next
            // interval.
            networkUpdateTimeReference = Time.time;
            updatingNetwork = false;
            networkUpdateTimeThreshold = 0.1f;
        }
    }
 
    IEnumerator UpdatePing()
    {
        // Sends a ping event every 10 s for as long as the coroutine runs; ticks before the local
        // player exists pass without sending.
        while (true)
        {
            if (PhotonHelper.LocalPlayer != null)
            {
                PhotonHelper.LocalPlayer.SendPlayerPing();
            }

            yield return new WaitForSeconds(10f);
        }
    }
 
    #region PeerStatusCallback
 
    public virtual void OnStatusChanged(StatusCode statusCode)
    {
        // Called from within peer.Service. DebugReturn has an empty body, so its calls here
        // produce no output.
        DebugReturn(string.Format("OnStatusChanged: {0}", statusCode));
 
        switch (statusCode)
        {
            // A successful connection immediately joins the room, whose response comes back
            // through OnOperationResponse.
            case StatusCode.Connect:
                DebugReturn("Connect(ed)");
                JoinWithLobby(roomName);
                break;
            // A plain Disconnect only clears the player table and stays in the current scene.
            case StatusCode.Disconnect:
                DebugReturn("Disconnect(ed) peer.state: " + peer.PeerState);
                PhotonHelper.ClearPlayers();
                break;
            // The two exception cases clear the player table, set an error text and load the main
            // menu; the trailing number in the text tells the cases apart.
            case StatusCode.ExceptionOnConnect:
                DebugReturn("Exception_Connect(ed) peer.state: " + peer.PeerState);
                PhotonHelper.ClearPlayers();
                GuiError.errorMessage = "Problem connecting with the game server.\nTry back in a few minutes.\n[1]";
                Debug.Log("Exception.Connect");
                Application.LoadLevel("MainMenu_NGUI");
                break;
            case StatusCode.Exception:
                DebugReturn("Exception(ed) peer.state: " + peer.PeerState);
                PhotonHelper.ClearPlayers();
                GuiError.errorMessage = "Problem connecting with the game server.\nTry back in a few minutes.\n[2]";
                Debug.Log("Exception");
                Application.LoadLevel("MainMenu_NGUI");
                break;
            // These four statuses share one message and load the main menu without clearing the
            // player table here.
            case StatusCode.TimeoutDisconnect:
            case StatusCode.DisconnectByServer:
            case StatusCode.DisconnectByServerUserLimit:
            case StatusCode.DisconnectByServerLogic:
                GuiError.errorMessage = "Problem connecting with the game server.\nTry back in a few minutes.\n[3]";
                Debug.Log("TimeoutDisconnect");
                Application.LoadLevel("MainMenu_NGUI");
                break;
            default:
                // Any other status is only written to the error console.
                Console.Error("Unhandled Photon Error: " + statusCode);
                DebugReturn("Incoming: " + peer.QueuedIncomingCommands);
                DebugReturn("Outgoing: " + peer.QueuedOutgoingCommands);
                DebugReturn("PeerStatusCallback: " + statusCode);
                break;
        }
    }

    private void JoinWithLobby(string room)
    {
        // Joins the named room inside a fixed lobby; the join reply is handled in
        // OnOperationResponse and the Join event that follows is handled in OnEvent.
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add(LiteOpKey.GameId, room);
        parameters.Add(LiteOpKey.LobbyId, "BeGone_lobby");
        peer.OpCustom(LiteOpCode.Join, parameters, true);
    }
 
    public virtual void OnEvent(EventData photonEvent)
    {
        // Turns one incoming event into a NetworkEvent and dispatches it. Join and Leave are
        // handled in place and create none, and a code outside the switch leaves it null;
        // PhotonCache.IsValid decides whether the result is dispatched.
        byte code = photonEvent.Code;
        // The cast expects the ActorNr parameter to be present and to hold an int.
        int playerId = (int)photonEvent.Parameters[LiteOpKey.ActorNr];

        // Drops events from actors missing from the player table, except Join, which is how new
        // actors arrive; ids 0 and -1 pass this check. Example: an unknown actor 7 sending
        // PlayerMoved is ignored.
        if (playerId != 0 && playerId != -1 && !PhotonHelper.GetPlayers().ContainsKey(playerId) && code != LiteEventCode.Join)
        {
            if (Application.isEditor)
            {
                Debug.LogError("Received an event from a player that doesnt exist! Player=" + playerId + " Event=" + photonEvent.ToStringFull());
            }

            return;
        }
        
        // Defaults to an empty table when no Data parameter is sent; if Data is present but not a
        // Hashtable, the as-cast leaves it null.
        Hashtable properties = new Hashtable();

        if (photonEvent.Parameters.ContainsKey(LiteOpKey.Data))
        {
            properties = photonEvent.Parameters[LiteOpKey.Data] as Hashtable;
        }

        NetworkEvent networkEvent = null;

        switch (code)
        {
            // 255 is for the join event that is set by the the library. It gives you all user connected.

            case LiteEventCode.Join: // lobby join
                // The list holds every actor in the room, so actors already in the table are
                // skipped.
                int[] ids = (int[])photonEvent.Parameters[LiteOpKey.ActorList];

                foreach (int id in ids)
                {
                    if (PhotonHelper.GetPlayers().ContainsKey(id))
                    {
                        continue;
                    }

                    NetworkPlayer player = NetworkPlayerBuilder.GetNetworkPlayer(id);

                    // Only the local actor's own arrival is turned away, when Globals.BestServer
                    // is set and more than 24 actors are listed; the client then returns to the
                    // main menu.
                    if (id == PhotonHelper.LocalPlayerId && Globals.BestServer != null && ids.Length > 24)
                    {
                        GuiError.errorMessage = "Sorry, the server is full.\n\nPlease try a different server.";
                        Application.LoadLevel("MainMenu_NGUI");
                        return;
                    }
                }

                // Once all listed actors are handled, the local player announces its info to the
                // room, which needs PhotonHelper.LocalPlayer to be set by this point.
                PhotonHelper.LocalPlayer.SendPlayerInfo();
            break;

            // 254 is the lobby leave event

            case LiteEventCode.Leave:
                // A known leaving player is removed, which also recomputes the master player. The
                // left notice carries the nickname with clan tag when a player model exists, and
                // otherwise the plain player name.
                NetworkPlayer thisPlayer = PhotonHelper.GetPlayer(playerId);

                if (thisPlayer != null)
                {
                    PhotonHelper.RemovePlayer(thisPlayer);

                    int id = playerId;
                    string name = (thisPlayer.GetPlayerModel() == null) ? thisPlayer.playerName : thisPlayer.GetPlayerModel().GetNicknameWithClanTag();

                  new EventPlayerLeft(id, name);
                }
            break;


            case (byte)PhotonEvent.ChatMessage: 
                networkEvent = new EventChatMessage(playerId, properties);
            break;

            case (byte)PhotonEvent.ChatTyping:
                networkEvent = new EventChatTyping(playerId, properties);
            break;

            case (byte)PhotonEvent.PlayerMoved: 
                networkEvent = new EventPlayerMoved(playerId, properties);
            break;

            case (byte)PhotonEvent.PlayerAction: 
                networkEvent = new EventPlayerAction(playerId, properties);
            break;

            case (byte)PhotonEvent.CameraMoved: 
                networkEvent = new EventCameraMoved(playerId, properties);
            break;

            case (byte)PhotonEvent.PlayerDamage:
                networkEvent = new EventPlayerDamage(playerId, properties);
            break;

            case (byte)PhotonEvent.Death:
                networkEvent = new EventDeath(playerId, properties);
            break;

            case (byte)PhotonEvent.PlayerInfo: 
                networkEvent = new EventPlayerInfo(playerId, properties);
            break;

            // Round related events

            case (byte)PhotonEvent.RoundStart:  networkEvent = new EventRoundStart(playerId, properties);
            break;
            case (byte)PhotonEvent.RoundOver:   networkEvent = new EventRoundOver(playerId, properties);
            break;
            case (byte)PhotonEvent.MatchOver:   networkEvent = new EventMatchOver(playerId, properties);
            break;
            case (byte)PhotonEvent.RoundWaiting:networkEvent = new EventRoundWaiting(playerId, properties);
            break;

            case (byte)PhotonEvent.JoinTeam:    networkEvent = new EventJoinTeam(playerId, properties);
            break;
            case (byte)PhotonEvent.RoundStatus: networkEvent = new EventRoundStatus(playerId, properties);
            break;

            case (byte)PhotonEvent.PlayerPing: 
                networkEvent = new EventPlayerPing(playerId, properties);
            break;

            case (byte)PhotonEvent.SlotWeaponInfo:
                networkEvent = new EventSlotWeaponInfo(playerId, properties);
            break;

            case (byte)PhotonEvent.PurchaseWeapon:
                networkEvent = new EventPurchaseWeapon(playerId, properties);
            break;

            case (byte)PhotonEvent.SyncAmmo:
                networkEvent = new EventSyncAmmo(playerId, properties);
            break;

            case (byte)PhotonEvent.SpawnPhysicsNade:
                networkEvent = new EventSpawnPhysicsNade(playerId, properties);
            break;

            case (byte)PhotonEvent.Bomb:
                networkEvent = new EventBomb(playerId, properties);
            break;

            case (byte)PhotonEvent.PurchaseAttachment:
                networkEvent = new EventPurchaseAttachment(playerId, properties);
            break;

            case (byte)PhotonEvent.ToggleAttachment:
                networkEvent = new EventToggleAttachment(playerId, properties);
            break;

            case (byte)PhotonEvent.RoundStat:
                networkEvent = new EventRoundStat(playerId, properties);
            break;

            case (byte)PhotonEvent.VoteKick:
                networkEvent = new EventVoteKick(playerId, properties);
            break;

            case (byte)PhotonEvent.VoteKickUpdate:
                networkEvent = new EventVoteKickUpdate(playerId, properties);
            break;

        }

      // Join, Leave and unmatched codes reach this point with networkEvent still null.
      if(PhotonCache.IsValid(networkEvent))
      {
        networkEvent.Dispatch();
      }

    }
 
     
    public virtual void OnOperationResponse(OperationResponse operationResponse)
    {
      // Logged only in the editor, through DebugReturn, whose body is empty.
      if (Application.isEditor)
      {
        DebugReturn(string.Format("OnOperationResponse: {0}", operationResponse));
      }

        byte code = operationResponse.OperationCode;

        switch (code)
        {
            default:
                break;
            // Only the Join response is acted on. It stores the local actor number first, because
            // SetupListeners reads it.
            case LiteOpCode.Join: // change this value to the same as in your server
                PhotonHelper.LocalPlayerId = (int)operationResponse.Parameters[LiteOpKey.ActorNr];
                SetupListeners();
            break;
        };
    }

    /// <summary>
    /// Both overloads have empty bodies, so any debug text passed to them is discarded.
    /// </summary>
    public void DebugReturn(string message)
    {

    }
    public void DebugReturn(DebugLevel level, string message)
    {
    }
    #endregion
 
    private void OnEventPlayerInfo(EventPlayerInfo photonEvent)
    {
      // Each sending handler forwards its event with a fixed code, reliability and channel;
      // gameplay, purchase and vote events go reliably on the agressor channel.
      DispatchNetworkEvent(PhotonEvent.PlayerInfo, photonEvent, true, agressorChannel);
    }

    // Send Event
    private void OnEventPlayerAction(EventPlayerAction photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.PlayerAction, photonEvent, true, agressorChannel);
      // Asks Update to service the peer within 0.05 s instead of 0.1 s, so the action goes out
      // sooner; the damage, death, camera and move handlers do the same.
      updatingNetwork = true;
    }

    // Send Event
    private void OnEventPlayerDamage(EventPlayerDamage photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.PlayerDamage, photonEvent, true, agressorChannel);
      updatingNetwork = true;
    }

    // Send Event
    private void OnEventDeath(EventDeath photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.Death, photonEvent, true, agressorChannel);
      updatingNetwork = true;
    }

    // Send Event
    private void OnEventChatTyping(EventChatTyping photonEvent)
    {
      // Typing notices are sent reliably on the chat channel, the same as chat messages.
      DispatchNetworkEvent(PhotonEvent.ChatTyping, photonEvent, true, chatChannel);
    }

    // Send Event
    private void OnEventChatMessage(EventChatMessage photonEvent)
    {
        // A message that the profanity filter would change is not sent at all, rather than sent
        // filtered. Example: if the filter masks one word, the whole message is dropped.
        string filteredMessage = CoreAssets.Profanity.Filter(photonEvent.message);
  
        if(filteredMessage != photonEvent.message)
        {
            return;
        }

      DispatchNetworkEvent(PhotonEvent.ChatMessage, photonEvent, true, chatChannel);
    }

    // Send Event
    private void OnEventJoinTeam(EventJoinTeam photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.JoinTeam, photonEvent, true, agressorChannel);
    }

    // Send Event
    private void OnEventPlayerPing(EventPlayerPing photonEvent)
    {
      // Pings go unreliably on the low-importance channel.
      DispatchNetworkEvent(PhotonEvent.PlayerPing, photonEvent, false, unimportantChannel);
    }

    // send event
    private void OnEventSlotWeaponInfo(EventSlotWeaponInfo photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.SlotWeaponInfo, photonEvent, true, agressorChannel);
    }

    // Send event
    private void OnEventPurchaseWeapon(EventPurchaseWeapon photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.PurchaseWeapon, photonEvent, true, agressorChannel);
    }

    private void OnEventSyncAmmo(EventSyncAmmo photonEvent)
    {
      // Ammo sync is sent unreliably, on the agressor channel.
      DispatchNetworkEvent(PhotonEvent.SyncAmmo, photonEvent, false, agressorChannel);
    }

    // send event
    private void OnEventSpawnPhysicsNade(EventSpawnPhysicsNade photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.SpawnPhysicsNade, photonEvent, true, agressorChannel);
    }

    private void OnEventRoundStart(EventRoundStart photonEvent)
    {
      // Round and match flow, bomb events included, goes reliably on the round channel.
      DispatchNetworkEvent(PhotonEvent.RoundStart, photonEvent, true, roundChannel);
    }

    private void OnEventRoundOver(EventRoundOver photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.RoundOver, photonEvent, true, roundChannel);
    }

    private void OnEventRoundWaiting(EventRoundWaiting photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.RoundWaiting, photonEvent, true, roundChannel);
    }

    private void OnEventRoundStatus(EventRoundStatus photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.RoundStatus, photonEvent, true, roundChannel);
    }

    private void OnEventMatchOver(EventMatchOver photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.MatchOver, photonEvent, true, roundChannel);
    }

    private void OnEventBomb(EventBomb photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.Bomb, photonEvent, true, roundChannel);
    }

    private void OnEventPurchaseAttachment(EventPurchaseAttachment photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.PurchaseAttachment, photonEvent, true, agressorChannel);
    }

    private void OnEventToggleAttachment(EventToggleAttachment photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.ToggleAttachment, photonEvent, true, agressorChannel);
    }

    private void OnEventRoundStat(EventRoundStat photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.RoundStat, photonEvent, true, agressorChannel);
    }

    private void OnEventVoteKick(EventVoteKick photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.VoteKick, photonEvent, true, agressorChannel);
    }

    private void OnEventVoteKickUpdate(EventVoteKickUpdate photonEvent)
    {
      DispatchNetworkEvent(PhotonEvent.VoteKickUpdate, photonEvent, true, agressorChannel);
    }

     // Send Event
    private void OnEventCameraMoved(EventCameraMoved photonEvent)
    {

        // Sends only the local player's camera, and at most once every 0.1 s; other players'
        // camera events and those inside the interval are dropped, not queued.
        if (peer == null)
        {
            return;
        }

        if (PhotonHelper.LocalPlayer == null)
        {
            return;
        }

        if (photonEvent.playerId != PhotonHelper.LocalPlayer.playerId)
        {
            return;
        }

        const float cameraUpdateInterval = 1 / 10.0f;

        // Example: the last send was at 5.00; an event at 5.07 is dropped because 5.10 is still
        // ahead, while one at 5.12 is sent and becomes the new reference.
        if (cameraUpdateTimeReference + cameraUpdateInterval > Time.time)
        {
            return;
        }

        cameraUpdateTimeReference = Time.time;

      DispatchNetworkEvent(PhotonEvent.CameraMoved, photonEvent, false, cameraChannel);
      updatingNetwork = true;
    }

  // Send Event
    private void OnEventPlayerMoved(EventPlayerMoved photonEvent)
  {
    // Movement goes unreliably on its own channel and also speeds up the next service call.
    DispatchNetworkEvent(PhotonEvent.PlayerMoved, photonEvent, false, moveChannel);
    updatingNetwork = true;
  }


    private void DispatchNetworkEvent(PhotonEvent photonEvent, NetworkEvent eventObject, bool reliable, byte channel)
    {
        // Does nothing before the peer exists or for a null event. Otherwise the event's GetInfo
        // table is queued with the given code, reliability and channel, and goes out on a later
        // peer.Service call in Update.
        if (peer == null || eventObject == null)
        {
            return;
        }

        Hashtable info = eventObject.GetInfo();
        peer.OpRaiseEvent((byte)photonEvent, info, reliable, channel);
    }
}
