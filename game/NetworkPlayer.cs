/*
 * Holds one participant's match state (team, score, cash, ping, liveness) and keeps it current by
 * reacting to events. Init must run with the player's id first. It subscribes the per-player
 * handlers on that id's event manager and the round handlers on the manager obtained without an
 * id. Round start, team join and incoming info choose a position and raise a local spawn event,
 * whose handler builds the body; match over, leaving and respawning destroy it. The inactive flag
 * overrides liveness, and changing it triggers a master player recalculation.
 */
using UnityEngine;

public class NetworkPlayer
{
    public Transform physicalPlayer;
    public string playerName = "Shooter456";
    public int teamId = -1;
    public int kills;
    public int deaths;
    public int ping = 100;
    public bool IsAlive
    {
        // Reads false while inactive, whatever the stored flag says; the setter writes the flag
        // directly, so a value set while inactive shows again once the player is reactivated.
        get
        {
            if(IsInactive)
                return false;
            return alive;
        }
        set
        {
            alive = value;
        }
    }
    public bool IsInactive
    {
        get
        {
            return inactive;
        }
        set 
        {
            if(inactive == value)
                return;
            inactive = value;
            PhotonHelper.CalculateMasterPlayer();
        }
    }
    public bool alive;
    public bool hasSentInfo;
    /// <summary>
    /// Recorded once, by the first player info; chat from this player is refused for 10 seconds
    /// after it.
    /// </summary>
    public float joinTime;
    public float lastChatTime;
    private bool inactive;
    /// <summary>
    /// Per-second event counter and the time its window ends, kept by PhotonCache to reject bursts.
    /// </summary>
    public int eventCount;
    public float eventCountResetTime;
    /// <summary>
    /// Rounds started for this player; grenade spawns are accepted up to this plus one, and both
    /// counts reset when a new match begins.
    /// </summary>
    public int roundCount;
    public int nadeSpawnCount;

    public Transform containerTransform;
    public int playerId = -1;
    private bool joined;
    /// <summary>
    /// Set by match over, so the next round start clears kills, deaths, counters and cash.
    /// </summary>
    private bool matchEnded;

    private WeaponManager weaponManager;
    private AchievementManager achievementManager;
    private CashManager cashManager;
    private PlayerModel playerModel;

    /*
		init
	*/
    public void Init(int id)
    {
        playerId = id;
        EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
        eventManager.AddListener<EventPlayerInfo>(OnEventPlayerInfo);
        eventManager.AddListener<LocalEventPlayerSpawned>(OnLocalEventPlayerSpawned);
        eventManager.AddListener<EventPlayerLeft>(OnEventPlayerLeft);
        eventManager.AddListener<EventJoinTeam>(OnEventJoinTeam);
        eventManager.AddListener<EventDeath>(OnEventDeath);
        eventManager.AddListener<EventPlayerPing>(OnEventPlayerPing);
        // These two come from the manager obtained without an id and are the only subscriptions
        // OnEventPlayerLeft removes.
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventMatchOver>(OnEventMatchOver);
    }

    public void quickInit()  {
		try{OnEventMatchOver(null);} catch{}
		try{OnEventPlayerLeft(null);} catch{}
		try {Init(0);} catch{}
        try{OnEventRoundStart(null);} catch{}
        try{OnLocalEventPlayerSpawned(null);} catch{}
        try{OnEventPlayerInfo(null);} catch{}
        try{OnEventJoinTeam(null);} catch{}
        try{OnEventDeath(null);} catch{}
        try{SendPlayerInfo();} catch{}
        try{SendPlayerPing();} catch{}
        try{OnEventPlayerPing(null);} catch{}
    }

    private void OnEventMatchOver(EventMatchOver matchOver)
    {
        matchEnded = true;
        if (IsAlive)
        {
            IsAlive = false;
            Object.Destroy(physicalPlayer.gameObject);
        }
    }

    /*
		destroy object if other player left game
	*/
    private void OnEventPlayerLeft(EventPlayerLeft playerLeft)
    {
        // Ignores a leave for any other id; for this one it destroys the body if present, then the
        // container with its managers.
        if (playerLeft.playerId != playerId)
            return;
        if(physicalPlayer)
            Object.Destroy(physicalPlayer.gameObject);
        Object.Destroy(containerTransform.gameObject);
        EventManagerFactory.GetEventManager().RemoveListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().RemoveListener<EventMatchOver>(OnEventMatchOver);
    }

    private void OnEventRoundStart(EventRoundStart roundStart)
    {
        // The first round after a match ended starts scores and cash from zero.
        if (matchEnded)
        {
            matchEnded = false;
            kills = 0;
            deaths = 0;
            roundCount = 0;
            nadeSpawnCount = 0;
            GetCashManager().SetCash(0);
        }
        NetworkPlayer player = PhotonHelper.GetPlayer(playerId);
        if (player == null)
            return;
        if (player.teamId == -1)
            return;
        if (IsAlive)
        {
            // The old body is destroyed and the flag cleared first, because the spawn handler
            // ignores players who are already alive.
            IsAlive = false;
            Object.Destroy(physicalPlayer.gameObject);
        }
        Transform spawn = GameLogicTeam.GetSpawnForTeam(playerId, teamId);
        // Only the spawn's yaw is passed on; the event is built and not kept, so its constructor
        // is what sends it.
        float direction = spawn.localRotation.eulerAngles.y;
        new LocalEventPlayerSpawned(playerId, spawn.position, direction);
        roundCount++;
    }

    /*
		spawn player
	*/
    private void OnLocalEventPlayerSpawned(LocalEventPlayerSpawned spawned)
    {
        if (IsAlive)
            return;
        IsAlive = true;
        Quaternion direction = Quaternion.identity;
        // Rebuilds a yaw-only rotation; for example, direction 90 turns the body to face world +x.
        direction.eulerAngles = new Vector3(0, spawned.direction, 0);
        physicalPlayer = PhysicalPlayerBuilder.GetPhysicalPlayer(this, spawned.position, direction);
    }

    /*
		set player team
		and kills deaths
	*/
    private void OnEventPlayerInfo(EventPlayerInfo info)
    {
        playerName = info.name;
        teamId = info.teamId;
        kills = info.kills;
        deaths = info.deaths;
        teamId = info.teamId;
        IsAlive = info.isAlive;
        GetCashManager().SetCash(info.cash);
        if (playerModel == null)
            playerModel = PlayerModel.CreateNetworkPlayer(containerTransform, info);
        if (!joined)
        {
            joined = true;
            new EventPlayerJoined(playerId, playerName);
        }
        // Info reporting a live player with no local body clears the flag so the spawn handler
        // does not skip it, then spawns at the reported position facing 0.
        if (IsAlive && physicalPlayer == null &&  teamId != -1)
        {
            IsAlive = false;
            new LocalEventPlayerSpawned(info.playerId, info.playerPosition, 0);
        }
        if (joinTime == 0)
            joinTime = Time.time;
    }

    public void OnEventJoinTeam(EventJoinTeam joinTeam)
    {
        teamId = joinTeam.teamId;
        // Only the master player spawns on a team change, and only while the round is waiting;
        // otherwise the player enters at the next round start.
        if (!PhotonHelper.IsMasterPlayer())
            return;
        if (BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.Waiting)
            return;
        Transform spawn = GameLogicTeam.GetSpawnForTeam(playerId, teamId);
        if (IsAlive)
        {
            IsAlive = false;
            Object.Destroy(physicalPlayer.gameObject);
        }
        float direction = spawn.localRotation.eulerAngles.y;
        new LocalEventPlayerSpawned(playerId, spawn.position, direction);
    }
    protected void OnEventDeath(EventDeath death)
    {
        // Clears the alive flag on the registry entry for this id; the body is not destroyed here.
        PhotonHelper.GetPlayer(playerId).IsAlive = false;
    }

    public void SendPlayerInfo()
    {
        Vector3 position;
        if ( physicalPlayer!=null && IsAlive)
            position = physicalPlayer.position;
        else
            position = Vector3.zero;

        int vipId = -1;
        string vipTitle = string.Empty;
        string photoUrl = string.Empty;

        if(Globals.MyClan!=null)
        {
            vipId = Globals.MyClan.id;
            vipTitle = Globals.MyClan.title;
            photoUrl = Globals.MyClan.photoUrl;
            
        }
        // Sends the full state including cash, then the ping; hasSentInfo marks that this has
        // happened at least once.
        new EventPlayerInfo(playerId, Globals.nickname, teamId, kills, deaths, IsAlive, position, GetCashManager().GetCash(), BrandManager.GetPlayerDomain(), Globals.avatarUrl, Globals.isRegistered, vipId, vipTitle, photoUrl);
        SendPlayerPing();
        hasSentInfo = true;
    }

    public void SendPlayerPing()
    {
        ping = PhotonHelper.GetPing();
        new EventPlayerPing(playerId, ping);
    }

    public void OnEventPlayerPing(EventPlayerPing playerPing)
    {
        ping = playerPing.ping;
    }

    public override string ToString()
    {
        if (physicalPlayer)
            return playerId + " " + playerName + " " + physicalPlayer.ToString();
        return playerId + " " + playerName;
    }


    public void SetWeaponManager(WeaponManager value)
    {
        weaponManager = value;
    }

    public WeaponManager GetWeaponManager()
    {
        return weaponManager;
    }


    public void SetAchievementManager(AchievementManager value)
    {
        achievementManager = value;
    }

    public AchievementManager GetAchievementManager()
    {
        return achievementManager;
    }


    /// <summary>
    /// Attached by NetworkPlayerBuilder; until then GetCashManager returns null, and round start,
    /// player info and SendPlayerInfo all use it.
    /// </summary>
    public void SetCashManager(CashManager value)
    {
        cashManager = value;
    }

    public CashManager GetCashManager()
    {
        return cashManager;
    }

    public PlayerModel GetPlayerModel()
    {
        return playerModel;
    }
}
