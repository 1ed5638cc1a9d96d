// Shared test helper: an arena level, its required entities and the player prefab built as the Unity project holds them, and remote players on the Photon relay.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

public static class Arena
{
	// The arena's level name, from data/Properties/Arenas.json.
	public const string LevelName = "Dock";
	// The server address of the listed servers; each test's server gets its own room.
	public const string Server = "127.0.0.1:5055";

	// Assets that outlive level loads (InitializeArena's prefabs): an inactive holder, so templates under it don't run.
	public static Transform Assets;
	// The required entities prefab InitializeArena instantiates in each arena; its clone after a load.
	public static Transform RequiredEntities, Entities;
	// The player prefab PhysicalPlayerBuilder instantiates.
	public static Transform PlayerPrefab;

	static T Add<T>(Transform parent, string name) where T : Component { return Scene.Add<T>(parent, name); }

	static Transform Child(Transform parent, string name, Vector3 position)
	{
		Transform t = Scene.Child(parent, name);
		t.localPosition = position;
		return t;
	}

	static void Trigger(Transform t, Vector3 size)
	{
		BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		// Level triggers sit on Ignore Raycast, which shots and the ground check leave out.
		t.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
	}

	// Remotes left, a fresh scene with the host's levels, the persistent InitializeArena holding the arena prefabs, and the arena level registered.
	public static void Setup()
	{
		Remote.LeaveAll();
		Scene.Fresh();
		// The boot scene's console: the level load destroys it, its static instance stays (issue 11).
		GameObject boot = Scene.Inactive("Console");
		boot.AddComponent<Console>().guiSkin = GameLevels.Skin;
		boot.SetActive(true);
		GameObject holder = Scene.Inactive("Assets");
		Object.DontDestroyOnLoad(holder);
		Assets = holder.transform;
		PlayerPrefab = BuildPlayerPrefab(Assets);
		RequiredEntities = BuildRequiredEntities(Assets);
		Engine.Levels[LevelName] = BuildLevel;
		// The arena list, as the boot's AssetCache leaves it.
		GameObject cache = new GameObject("AssetCache");
		Object.DontDestroyOnLoad(cache);
		ArenaManager.initialized = false;
		ArenaManager arenas = cache.AddComponent<ArenaManager>();
		Engine.Step();
		arenas.StartCoroutine(arenas.Initialize());
		Scene.RunUntil(() => ArenaManager.initialized, 5);
		GameLevels.InitializeArena();
		InitializeArena init = (InitializeArena)Object.FindObjectOfType(typeof(InitializeArena));
		init.requiredEntitiesPrefab = RequiredEntities;
		init.sabotageSpotUsagePrefab = Scene.Child(Assets, "SabotageSpotUsage");
		// The plant/defuse usage's script and its arm/disarm sound (issue 8).
		init.sabotageSpotUsagePrefab.gameObject.AddComponent<AudioSource>();
		init.sabotageSpotUsagePrefab.gameObject.AddComponent<SabotageSpotUsage>();
		init.sabotageSpotExplosionPrefab = Scene.Child(Assets, "SabotageSpotExplosion");
	}

	// The arena scene: floor, __RequiredGameElements (buy zones, ammo supply, sabotage spots, spawns), the welcome camera's position and the SingletonContainer.
	public static void BuildLevel()
	{
		Transform floor = new GameObject("Floor").transform;
		BoxCollider ground = floor.gameObject.AddComponent<BoxCollider>();
		ground.size = new Vector3(200, 1, 200);
		floor.position = new Vector3(0, -0.5f, 0);

		Transform elements = new GameObject("__RequiredGameElements").transform;
		Transform buyZones = Child(elements, "BuyZones", Vector3.zero);
		// Buy zones reach the floor, where a player's position (its feet) stands.
		Trigger(Child(buyZones, "BuyZone Militia", new Vector3(40, 1.5f, 0)), new Vector3(10, 4, 10));
		Trigger(Child(buyZones, "BuyZone SWAT", new Vector3(-40, 1.5f, 0)), new Vector3(10, 4, 10));
		Transform supply = Child(Child(elements, "AmmoSupplies", Vector3.zero), "1", new Vector3(0, 2, 30));
		Trigger(Child(supply, "TriggerArea", Vector3.zero), new Vector3(3, 3, 3));
		Child(supply, "ToolTipLocation", Vector3.up * 2);
		Transform spot = Child(Child(elements, "SabotageSpots", Vector3.zero), "A", new Vector3(0, 2, -30));
		Trigger(Child(spot, "TriggerArea", Vector3.zero), new Vector3(4, 3, 4));
		spot.Find("TriggerArea").gameObject.AddComponent<AudioSource>().clip = Scene.Sound("Beep", 0.1f); // the planted bomb's beep (issue 8)
		Child(spot, "ToolTipLocation", Vector3.up * 2);
		Child(spot, "SabotageSpotUsageLocation", Vector3.zero);
		Transform spawns = Child(elements, "Spawns", Vector3.zero);
		for (int i = 0; i < 3; i++)
		{
			Child(spawns, "Spawn SWAT " + i, new Vector3(-40, 1, i * 3)).gameObject.AddComponent<Spawn>().team = GameLogicTeam.Team.SWAT;
			Child(spawns, "Spawn Militia " + i, new Vector3(40, 1, i * 3)).gameObject.AddComponent<Spawn>().team = GameLogicTeam.Team.Militia;
		}
		new GameObject("WelcomeCameraPosition").transform.position = new Vector3(0, 20, -50);
		new GameObject("SingletonContainer").AddComponent<SingletonContainer>();
	}

	// The scripts every arena runs, as one prefab: event reset, Photon client, ping check, builders, game logic, welcome camera, pause GUI and shop.
	public static Transform BuildRequiredEntities(Transform parent)
	{
		Transform root = Scene.Child(parent, "RequiredEntities");
		Add<EventManagerReset>(root, "EventManagerReset");

		PhotonClient client = Add<PhotonClient>(root, "PhotonClient");
		client.weaponsJson = new TextAsset { text = File.ReadAllText(Path.Combine(Scene.Data, "Properties", "Weapons.json")) };
		client.weaponsJsonHash = Md5.Md5Sum(client.weaponsJson.text);
		client.attachmentsJson = new TextAsset { text = File.ReadAllText(Path.Combine(Scene.Data, "Properties", "Attachments.json")) };
		client.attachmentsJsonHash = Md5.Md5Sum(client.attachmentsJson.text);

		Add<PingCheck>(root, "PingCheck");
		Add<NetworkPlayerBuilder>(root, "NetworkPlayerBuilder");
		Add<PhysicalPlayerBuilder>(root, "PhysicalPlayerBuilder").playerPrefab = PlayerPrefab;

		Transform gui = Child(root, "GUI", Vector3.zero);
		GuiScoreboardTab scoreboard = Add<GuiScoreboardTab>(gui, "GuiScoreboardTab");
		scoreboard.avatarUnknown = scoreboard.avatarKongregate = scoreboard.avatarClan = scoreboard.avatarPremium = scoreboard.avatarAdmin = scoreboard.addFriend = scoreboard.deadIcon = Scene.Tex(32, 32);
		GuiTabWindow tabWindow = Add<GuiTabWindow>(gui, "GuiTabWindow");
		tabWindow.guiSkin = GameLevels.Skin;
		tabWindow.tabWindows = new List<BaseTabWindow> { scoreboard };
		GuiPauseWindow pause = Add<GuiPauseWindow>(gui, "GuiPauseWindow");
		GuiGameLogicTeam team = Add<GuiGameLogicTeam>(gui, "GuiGameLogicTeam");
		pause.guiSkin = team.guiSkin = GameLevels.Skin;
		pause.guiTabWindow = tabWindow;
		pause.guiGameLogicTeam = team;
		team.guiPauseWindow = pause;
		team.guiScoreboard = scoreboard;
		GuiCustomize customize = Add<GuiCustomize>(gui, "GuiCustomize");
		GuiShop shop = Add<GuiShop>(gui, "GuiShop");
		customize.guiSkin = shop.guiSkin = GameLevels.Skin;
		customize.weaponMP5 = customize.weaponM4A1 = customize.weaponM1014 = customize.weaponM110 = customize.weaponM249 = customize.weaponMP7 = customize.weaponNade = customize.weaponM9A1 = Scene.Tex(32, 32);
		shop.weaponMP5 = shop.weaponM4A1 = shop.weaponM1014 = shop.weaponM110 = shop.weaponM249 = shop.weaponMP7 = shop.weaponNade = shop.weaponM9A1 = shop.customizeIcon = Scene.Tex(32, 32);
		shop.guiCustomize = customize;
		customize.enabled = shop.enabled = false;
		// Chat input and the chat lines (issue 11).
		GuiChat chat = Add<GuiChat>(gui, "GuiChat");
		chat.guiSkin = GameLevels.Skin;
		chat.iconTyping = Scene.Tex(32, 32);
		GuiChatMessages lines = Add<GuiChatMessages>(gui, "GuiChatMessages");
		lines.guiSkin = GameLevels.Skin;
		lines.chatAudioClip = lines.serverAudioClip = new AudioClip();

		Camera welcome = Add<Camera>(root, "WelcomeCamera");
		welcome.gameObject.AddComponent<WelcomeCamera>();
		Transform logic = Child(root, "GameLogic", Vector3.zero);
		GameLogicTeam gameLogic = logic.gameObject.AddComponent<GameLogicTeam>();
		gameLogic.cameraWelcomeGO = welcome.gameObject;
		gameLogic.guiScoreboard = scoreboard;
		logic.gameObject.AddComponent<GameModeManager>().scoreboard = scoreboard;
		// End-of-round awards and their lines (issue 10).
		Add<RoundStatManager>(root, "RoundStatManager");
		Add<GuiRoundStats>(gui, "GuiRoundStats").guiSkin = GameLevels.Skin;
		Cameras(root, scoreboard);
		return root;
	}

	// Combat views: gameplay options, first and third person cameras, the death camera and the spectator camera.
	static void Cameras(Transform root, GuiScoreboardTab scoreboard)
	{
		Add<GuiGameplayOptionsTabController>(root, "GameplayOptions");
		// The first person lens shows hits (vignetting) and death (grayscale).
		CameraBulletHit hits = View<FirstPersonCamera>(root).cameraGO.AddComponent<CameraBulletHit>();
		hits.vignettingEffect = hits.gameObject.AddComponent<Vignetting>();
		hits.vignettingEffect.vignetteShader = new Shader();
		hits.grayscaleEffect = hits.gameObject.AddComponent<GrayscaleEffect>();
		View<ThirdPersonCamera>(root);
		SpectatorCamera spectator = Add<SpectatorCamera>(root, "SpectatorCamera");
		spectator.gameObject.AddComponent<FollowTransform>();
		spectator.cameraGO = Lens(spectator.transform).transform;
		spectator.guiScoreboardTab = scoreboard;
		DeathCamera death = Add<DeathCamera>(root, "DeathCamera");
		death.gameObject.AddComponent<Camera>();
		death.gameObject.AddComponent<AudioListener>();
		death.spectatorCamera = spectator;
	}

	static GameObject Lens(Transform parent)
	{
		Camera lens = Add<Camera>(parent, "Camera");
		lens.gameObject.tag = "MainCamera";
		lens.gameObject.AddComponent<AudioListener>();
		return lens.gameObject;
	}

	static T View<T>(Transform root) where T : BaseCamera
	{
		T view = Add<T>(root, typeof(T).Name);
		view.cameraGO = Lens(view.transform);
		view.mouseLookX = view.gameObject.AddComponent<MouseLook>();
		view.mouseLookX.axes = MouseLook.RotationAxes.MouseX;
		view.mouseLookY = view.cameraGO.AddComponent<MouseLook>();
		view.mouseLookY.axes = MouseLook.RotationAxes.MouseY;
		return view;
	}

	// The player: CharacterController with its motor and controller, ground check, health and a "Graphics" child.
	public static Transform BuildPlayerPrefab(Transform parent)
	{
		Transform root = Scene.Child(parent, "Player");
		GameObject go = root.gameObject;
		CharacterController controller = go.AddComponent<CharacterController>();
		NormalCharacterMotor motor = go.AddComponent<NormalCharacterMotor>();
		PlayerController player = go.AddComponent<PlayerController>();
		player.platformCharacterMotor = motor;
		go.AddComponent<Health>().painSmall = new AudioClip();
		GroundedCheck grounded = Add<GroundedCheck>(root, "GroundedCheck");
		grounded.characterController = controller;
		motor.groundedCheck = grounded;
		motor.xAxisLook = Child(root, "Look", Vector3.up * 1.6f);
		Transform graphics = Child(root, "Graphics", Vector3.zero);
		BuildCombat(root, graphics, motor);
		return root;
	}

	// Combat parts of the player: pivot at the feet, own body on Ignore Raycast, voice, input, feet trigger, hit boxes on their bones, camera points and the weapons.
	static void BuildCombat(Transform root, Transform graphics, NormalCharacterMotor motor)
	{
		GameObject go = root.gameObject;
		go.GetComponent<CharacterController>().center = Vector3.up;
		go.layer = LayerMask.NameToLayer("Ignore Raycast");
		go.AddComponent<AudioSource>();
		go.AddComponent<PlayerInput>().normalCharacterMotor = motor;
		go.AddComponent<PhotonInterpolatedTransform>();
		Health health = go.GetComponent<Health>();
		health.painBig = new AudioClip();
		health.headshot = new AudioClip();
		Add<HeartBeat>(root, "HeartBeat").health = health;
		AudioSource beat = root.Find("HeartBeat").gameObject.AddComponent<AudioSource>();
		beat.clip = new AudioClip();
		beat.loop = true;
		motor.jumpAudio = go.AddComponent<JumpAudio>();
		Trigger(motor.groundedCheck.transform, new Vector3(0.6f, 0.2f, 0.6f));
		motor.groundedCheck.gameObject.layer = go.layer;
		Transform boxes = Child(root, "HitBoxes", Vector3.zero);
		Looking looking = graphics.gameObject.AddComponent<Looking>();
		looking._headNub = Child(graphics, "Head", Vector3.up * 1.7f);
		looking.backTransforms = new Transform[] { Child(graphics, "Spine", Vector3.up) };
		Box(boxes, looking._headNub, HitBox.HitBoxType.Head, Vector3.one * 0.4f);
		Box(boxes, looking.backTransforms[0], HitBox.HitBoxType.Body, new Vector3(0.6f, 1f, 0.4f));
		Transform views = Child(root, "CameraPositions", Vector3.zero);
		Child(views, "FirstPerson", Vector3.up * 1.6f);
		Child(views, "Spectator", new Vector3(0, 2.5f, -3));
		Child(Child(Child(root, "CameraPivot", Vector3.up * 1.6f), "CurrentCameraPosition", new Vector3(0.5f, 0.3f, -2.5f)), "CameraTarget", Vector3.zero);
		Transform aim = Child(motor.xAxisLook, "WeaponTarget", Vector3.zero);
		aim.gameObject.AddComponent<WeaponTarget>().doDirectionX = true;
		Transform weapons = Child(aim, "Weapons", Vector3.zero);
		Weapon<BaseWeapon>(weapons, aim, WeaponModel.WeaponType.MP5);
		Weapon<BaseWeapon>(weapons, aim, WeaponModel.WeaponType.M9A1);
		Weapon<Shotgun>(weapons, aim, WeaponModel.WeaponType.Shotgun);
		Melee melee = Weapon<Melee>(weapons, aim, WeaponModel.WeaponType.Melee);
		melee.meleeTarget = Child(melee.transform, "MeleeTarget", Vector3.forward);
		Nade nade = Weapon<Nade>(weapons, aim, WeaponModel.WeaponType.Nade);
		nade.nadeTarget = Child(nade.transform, "NadeTarget", Vector3.forward * 0.5f);
		Transform thrown = Scene.Child(root.parent, "PhysicsNade");
		thrown.gameObject.AddComponent<Rigidbody>();
		thrown.gameObject.AddComponent<AudioSource>();
		thrown.gameObject.AddComponent<PhysicsNade>().explosionPrefab = Child(root.parent, "Explosion", Vector3.zero);
		nade.physicsNadePrefab = thrown;
	}

	static void Box(Transform boxes, Transform bone, HitBox.HitBoxType type, Vector3 size)
	{
		HitBox box = Add<HitBox>(boxes, type.ToString());
		box.transform.position = bone.position;
		box.gameObject.AddComponent<BoxCollider>().size = size;
		box.gameObject.tag = "Player";
		box.gameObject.layer = LayerMask.NameToLayer("HitBoxes");
		box.hitBoxType = type;
		box.target = bone;
	}

	static T Weapon<T>(Transform weapons, Transform aim, WeaponModel.WeaponType type) where T : BaseWeapon
	{
		T weapon = Add<T>(weapons, type.ToString());
		weapon.transform.localPosition = Vector3.zero;
		weapon.weaponType = type;
		weapon.weaponTarget = aim;
		weapon.restockAmmoAudioSource = weapon.gameObject.AddComponent<AudioSource>();
		return weapon;
	}

	static int servers;

	// A server of the list on the relay address, for this arena and mode; its id makes its room unique.
	public static ServerRoom Listed(string name, GameModeManager.GameMode mode, int pingLimit)
	{
		ServerInfo info = new ServerInfo { id = ++servers, name = name, ip = Server, arena = LevelName, game_mode = mode.ToString(), max_players = 24, ping_limit = pingLimit };
		return new ServerRoom { serverInfo = info, playerCount = 0, hasPlayerCount = true };
	}

	// Puts the next join on this server as the server browser does (RoomDetailsWindow.LoadGameLevel).
	public static void Target(ServerRoom room)
	{
		PhotonClient.roomName = room.GetRoomNameNetwork();
		PhotonClient.serverAddress = room.serverInfo.ip;
		Globals.curGameMode = room.GetGameMode();
		Globals.pingLimit = room.serverInfo.ping_limit;
		Globals.BestServer = room;
	}

	// Sets up, targets a new listed server and loads the arena, as joining from the server browser does; the next frame runs it.
	public static void Load(string name, GameModeManager.GameMode mode = GameModeManager.GameMode.Eliminate, int pingLimit = 0)
	{
		Setup();
		Target(Listed(name, mode, pingLimit));
		PhotonHelper.LocalPlayer = null;
		PhotonHelper.LocalPlayerId = -1;
		PhotonHelper.ClearPlayers();
		Application.LoadLevel(LevelName);
	}

	// Runs the loaded arena (PhotonClient.Start onwards) until the local player has joined and sent its info; returns it, or null.
	public static NetworkPlayer Joined()
	{
		RunUntil(() => PhotonHelper.LocalPlayer != null && PhotonHelper.LocalPlayer.hasSentInfo, 10);
		GameObject entities = GameObject.Find("RequiredEntities(Clone)");
		Entities = entities != null ? entities.transform : null;
		return PhotonHelper.LocalPlayer;
	}

	// Load, then Joined.
	public static NetworkPlayer Join(string name, GameModeManager.GameMode mode = GameModeManager.GameMode.Eliminate, int pingLimit = 0)
	{
		Load(name, mode, pingLimit);
		return Joined();
	}

	// Opens the pause window (Escape) unless it shows.
	public static void Pause()
	{
		if (!GuiPauseWindow.IsVisible()) Scene.Press(KeyCode.Escape);
	}

	// The local player picks its team with the team window's button.
	public static void JoinTeam(byte team)
	{
		string button = team == 0 ? "SWAT - Blue [" : "Militia - Green [";
		Pause();
		Xunit.Assert.True(RunUntil(() => GuiPauseWindow.IsVisible() && Engine.Drawn.Exists(t => t.StartsWith(button)), 1));
		Engine.Click(Engine.Drawn.Find(t => t.StartsWith(button)));
		Xunit.Assert.True(RunUntil(() => PhotonHelper.LocalPlayer.teamId == team, 1));
	}

	// Runs frames for this long, servicing the live remotes.
	public static void Run(float seconds) { RunUntil(() => false, seconds); }

	// Runs frames, servicing the live remotes, until the condition holds or the game time runs out.
	public static bool RunUntil(System.Func<bool> done, float seconds)
	{
		return Scene.RunUntil(delegate
		{
			foreach (Remote r in Remote.Live.ToArray()) r.Service();
			return done();
		}, seconds);
	}

	// A remote player: its own LitePeer in the same room, sending the game's events in their wire format and recording what it receives.
	public class Remote : IPhotonPeerListener
	{
		public static readonly List<Remote> Live = new List<Remote>();
		public readonly LitePeer Peer;
		public int Id = -1;
		public readonly List<EventData> Received = new List<EventData>();

		// Connects and joins the local player's room with the game's lobby, as PhotonClient does; Id is set once joined.
		public Remote() : this(PhotonClient.roomName) { }

		public Remote(string room)
		{
			Peer = new LitePeer(this, ConnectionProtocol.Udp);
			Live.Add(this);
			Peer.Connect(Server, "BeGoneServer");
			Service();
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[LiteOpKey.GameId] = room;
			parameters[LiteOpKey.LobbyId] = "BeGone_lobby";
			Peer.OpCustom(LiteOpCode.Join, parameters, true);
			Service();
		}

		public void Service() { Peer.Service(); }

		// A remote in the local player's room that sent its info; returns once the game knows it by name.
		public static Remote Player(string name, int teamId)
		{
			Remote remote = new Remote();
			remote.SendPlayerInfo(name, teamId);
			Xunit.Assert.True(RunUntil(() => PhotonHelper.GetPlayer(remote.Id) != null && PhotonHelper.GetPlayer(remote.Id).playerName == name, 2));
			return remote;
		}

		// An event of type T with no local dispatch: set its fields, then Send it.
		public static T Make<T>() where T : NetworkEvent
		{
			return (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
		}

		// Raises the event's Hashtable (GetInfo) under its PhotonClient code.
		public void Send(byte code, NetworkEvent e)
		{
			Peer.OpRaiseEvent(code, e.GetInfo(), true, 1);
		}

		// Sends EventPlayerInfo (101) as NetworkPlayer.SendPlayerInfo does.
		public void SendPlayerInfo(string name, int teamId, bool alive = false)
		{
			EventPlayerInfo info = Make<EventPlayerInfo>();
			info.name = name;
			info.teamId = teamId;
			info.isAlive = alive;
			info.avatarUrl = info.clanTitle = info.clanPhotoUrl = string.Empty;
			Send(101, info);
		}

		// Sends EventJoinTeam (112).
		public void SendJoinTeam(byte teamId)
		{
			EventJoinTeam e = Make<EventJoinTeam>();
			e.teamId = teamId;
			Send(112, e);
		}

		// Its own death (EventDeath, 104), as the victim's Health reports it.
		public void SendDeath(int attackerId, EventPlayerDamage.DamageTypes type = EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType weapon = WeaponModel.WeaponType.None)
		{
			EventDeath death = Make<EventDeath>();
			death.attackerId = attackerId;
			death.damageType = type;
			death.weaponType = weapon;
			Send(104, death);
		}

		// Its own hit on a victim (EventPlayerDamage, 107), as its weapon sends it.
		public void SendDamage(int victimId, int damage, EventPlayerDamage.DamageTypes type = EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType weapon = WeaponModel.WeaponType.None)
		{
			EventPlayerDamage hit = Make<EventPlayerDamage>();
			hit.damage = damage;
			hit.victimId = victimId;
			hit.damageType = type;
			hit.weaponType = weapon;
			Send(107, hit);
		}

		// The received events with this code, their data Hashtables in order.
		public List<Hashtable> Got(byte code)
		{
			List<Hashtable> list = new List<Hashtable>();
			foreach (EventData e in Received)
				if (e.Code == code) list.Add(e[LiteOpKey.Data] as Hashtable);
			return list;
		}

		// Leaves the room and disconnects.
		public void Leave()
		{
			Live.Remove(this);
			Peer.Disconnect();
			Peer.Service();
		}

		public static void LeaveAll()
		{
			foreach (Remote r in Live.ToArray()) r.Leave();
		}

		public void DebugReturn(DebugLevel level, string message) { }
		public void OnStatusChanged(StatusCode statusCode) { }
		public void OnEvent(EventData eventData) { Received.Add(eventData); }
		public void OnOperationResponse(OperationResponse r)
		{
			if (r.OperationCode == LiteOpCode.Join) Id = (int)r[LiteOpKey.ActorNr];
		}
	}
}
