// Sign-in, stats, portal bridges and brand, analytics and the weapons service, against the web-services stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class WebTests : IDisposable
{
	const string KongregateUrl = "http://chat.kongregate.com/gamez/0015/4682/live/BeGone.unity3d";
	const string PortalUrl = "http://www.portal.example/BeGone/BeGone.unity3d";
	/// <summary>
	/// The web services started for each test; its Stats map, keyed by user id, and its Uploads
	/// map, keyed by field name, record what the game sent.
	/// </summary>
	readonly WebServices services;

	/// <summary>
	/// xUnit builds a new instance for every test, so each one starts from a fresh scene with
	/// cleared statics before the services start.
	/// </summary>
	public WebTests()
	{
		Scene.Fresh();
		NewPage();
		services = GameLevels.StartServices();
	}

	public void Dispose()
	{
		// Resets the engine and the player's statics again, then stops the services and clears the
		// level paths.
		Engine.Reset();
		NewPage();
		services.Dispose();
		GameLevels.SetPaths(Scene.Root, null);
	}

	// A page load starts the player's statics afresh: no brand yet, nobody signed in, no listeners.
	static void NewPage()
	{
		Scene.SetStatic(typeof(BrandManager), "playerDomain", BrandManager.PlayerDomain.Uninitialized);
		Scene.SetStatic(typeof(BrandManager), "brand", string.Empty);
		Scene.SetStatic(typeof(BrandManager), "isFramed", false);
		Scene.SetStatic(typeof(BrandManager), "brandSettings", null);
		Scene.SetStatic(typeof(BrandManager), "brandLogo", null);
		Scene.SetStatic(typeof(NPlayWeb), "userID", -1);
		Scene.SetStatic(typeof(Kongregate), "username", string.Empty);
		Scene.SetStatic(typeof(Kongregate), "initialized", false);
		NPlayWeb.authed = false;
		Globals.nickname = Globals.avatarUrl = Globals.KongregateUserName = string.Empty;
		Globals.isRegistered = Globals.hasClans = Globals.KongregateValid = false;
		Globals.loadedClanInfo = new List<ClanInfo>();
		Globals.friendList = new List<string>();
		EventManagerFactory.Reset();
	}



	/// <summary>
	/// The component is added while its object is inactive, so its Awake and OnEnable run only when
	/// the object is activated.
	/// </summary>
	static T Wake<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Scene.Inactive(name);
		T t = go.AddComponent<T>();
		go.SetActive(true);
		return t;
	}

	/// <summary>
	/// Plays the page's reply through SendMessage; GameObject.Find returns only active objects, so
	/// the named object must exist and be active.
	/// </summary>
	static void Answer(string objectName, string method, string value)
	{
		GameObject.Find(objectName).SendMessage(method, value);
	}

	/// <summary>
	/// This is a substring match against every recorded external call, so any arguments that follow
	/// the quoted text don't matter.
	/// </summary>
	static bool Asked(string call)
	{
		return Engine.External.Exists(s => s.Contains(call));
	}

	void SignIn()
	{
		// Waits up to one second for the player to request the API, then answers with "id|token"
		// for account 1001, whose data the services return.
		Assert.True(Scene.RunUntil(() => Asked("NPlayUnitySupport.initAPI('NPlayWeb', 'OnNPlayAPILoaded')"), 1));
		Answer("NPlayWeb", "OnNPlayAPILoaded", "1001|token-1001");
		// At the page's pace: the splash must not reach the menu's profile before the services answer.
		Assert.True(Scene.Wait(() => NPlayWeb.authed, 10, 16));
	}

	[Fact]
	public void SignIn_fills_the_account_from_the_services()
	{
		// After Boot, an object named NPlayWeb exists; SignIn answers through it by name.
		GameLevels.Boot();
		SignIn();

		Assert.Equal("Rook", Globals.nickname);
		Assert.Equal("http://avatars.example/rook.png", Globals.avatarUrl);
		Assert.True(Globals.isRegistered);
		Assert.True(Globals.hasClans);
		Assert.Equal("Night Owls", Globals.loadedClanInfo[0].title);
		Assert.Equal(7, Globals.loadedClanInfo[0].id);
		// The friends list must match in both content and order.
		Assert.Equal(new List<string> { "Bishop", "Knight" }, Globals.friendList);
	}

	[Fact]
	public void SignIn_refused_malformed_or_guest_loads_no_account()
	{
		Wake<NPlayWeb>("NPlayWeb");
		Engine.Step();
		// The token doesn't belong to 1001, so nothing is loaded; a Wait whose condition never
		// holds simply runs the full second.
		Answer("NPlayWeb", "OnNPlayAPILoaded", "1001|stolen-token");
		Scene.Wait(() => false, 1);
		Assert.False(NPlayWeb.authed);
		Assert.False(Globals.isRegistered);
		Assert.Equal(string.Empty, Globals.nickname);

		// A reply without a token and one with a non-numeric id leave authed false.
		Answer("NPlayWeb", "OnNPlayAPILoaded", "1001");
		Answer("NPlayWeb", "OnNPlayAPILoaded", "x|token-1001");
		Scene.Wait(() => false, 1);
		Assert.False(NPlayWeb.authed);

		// A guest has nothing to sign in: the account counts as loaded, unregistered.
		Answer("NPlayWeb", "OnNPlayAPILoaded", "-1|");
		// No wait is needed here: a guest is marked as loaded at the moment of the answer.
		Assert.True(NPlayWeb.authed);
		Assert.False(Globals.isRegistered);
	}

	// Signed in, the local player (id 1, SWAT) enters a game level: NPlayWeb listens only where __RequiredGameElements stands.
	NetworkPlayer InArena()
	{
		// The Arena level holds only the marker object; loading the empty Menu level is what makes
		// SentStats find the stats.
		Engine.Levels["Arena"] = () => new GameObject("__RequiredGameElements");
		Engine.Levels["Menu"] = () => { };
		Wake<NPlayWeb>("NPlayWeb");
		SignIn();
		NetworkPlayer local = new NetworkPlayer();
		local.playerId = 1;
		local.teamId = 0;
		// With both helper fields set, events that carry player id 1 count for the local player.
		PhotonHelper.LocalPlayerId = 1;
		PhotonHelper.LocalPlayer = local;
		Application.LoadLevel("Arena");
		// A tenth of a second lets the level load and NPlayWeb see the marker.
		Engine.Run(0.1f);
		return local;
	}

	Dictionary<string, int> SentStats()
	{
		Application.LoadLevel("Menu");
		// Waits up to 3 seconds. If no stats arrived, it returns an empty map, so assertions fail
		// on missing keys.
		Scene.Wait(() => services.Stats.ContainsKey("1001"), 3);
		return services.Stats.ContainsKey("1001") ? services.Stats["1001"] : new Dictionary<string, int>();
	}

	[Fact]
	public void Stats_of_a_match_reach_the_services()
	{
		InArena();

		// kills.m4a1 is 1, so in (2, 1, …, M4A1) the local player 1 is the killer; the reverse
		// event is the one death.
		new EventDeath(2, 1, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.M4A1);
		new EventDeath(1, 2, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
		// Both hits go from player 1 to player 2: damage is 30 + 20 = 50 over 2 hits, one to the
		// head and one to the legs.
		new EventPlayerDamage(30, 2, 1, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.M4A1);
		new EventPlayerDamage(20, 2, 1, EventPlayerDamage.DamageTypes.Legs, WeaponModel.WeaponType.M4A1);
		new LocalEventWeaponFire(1, null, Vector3.zero, Vector3.zero, new RaycastHit());
		new LocalEventAchievement(1, AchievementManager.Achievement.KillAssist, 0, "", 0);
		new LocalEventAchievement(1, AchievementManager.Achievement.MultiKill, 0, "", 2);
		// With local team 0, result 0 counts as won and 1 as lost.
		new EventRoundOver(1, 0);
		new EventRoundOver(1, 1);
		new EventMatchOver(1, 0);
		// 61 seconds of play count as one minutePlayed.
		Engine.Run(61);

		Dictionary<string, int> stats = SentStats();
		Assert.Equal(1, stats["kills.total"]);
		Assert.Equal(1, stats["kills.m4a1"]);
		Assert.Equal(1, stats["deaths.total"]);
		Assert.Equal(50, stats["damage"]);
		Assert.Equal(2, stats["hits.total"]);
		Assert.Equal(1, stats["hits.head"]);
		Assert.Equal(1, stats["hits.legs"]);
		Assert.Equal(1, stats["shotsFired"]);
		Assert.Equal(1, stats["assists"]);
		Assert.Equal(1, stats["multiKills.2"]);
		Assert.Equal(1, stats["rounds.won"]);
		Assert.Equal(1, stats["rounds.lost"]);
		Assert.Equal(1, stats["matches.won"]);
		Assert.Equal(1, stats["minutesPlayed"]);
	}

	[Fact]
	public void Stats_skip_suicides_self_hits_and_teamless_results()
	{
		NetworkPlayer local = InArena();

		// A suicide, a team swap and self-damage add no kill, death, damage or hit.
		new EventDeath(1, 1, EventPlayerDamage.DamageTypes.Suicide, WeaponModel.WeaponType.Nade);
		new EventDeath(1, 1, EventPlayerDamage.DamageTypes.SwappedTeams, WeaponModel.WeaponType.None);
		new EventPlayerDamage(40, 1, 1, EventPlayerDamage.DamageTypes.Nade, WeaponModel.WeaponType.Nade);
		// Result 2 counts as a draw even while the player has a team.
		new EventRoundOver(1, 2);
		// Once teamId is -1, the following round and match results count as neither won nor lost.
		local.teamId = -1;
		new EventRoundOver(1, 0);
		new EventMatchOver(1, 0);
		new LocalEventWeaponFire(1, null, Vector3.zero, Vector3.zero, new RaycastHit());

		Dictionary<string, int> stats = SentStats();
		// The sorted, joined keys pin the exact set of stats sent, so any extra stat would fail.
		Assert.Equal("rounds.draw shotsFired", string.Join(" ", new SortedSet<string>(stats.Keys)));
	}

	[Fact]
	public void Portal_page_answer_sets_the_brand_and_loads_its_settings()
	{
		// UNITY_ABSOLUTE_URL sets the player's URL; on the portal URL, BrandManager asks the page
		// for document.URL.
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", PortalUrl);
		GameLevels.Boot();
		Assert.True(Scene.RunUntil(() => Asked("SendMessage(\"BrandManager\", \"OnIFrameLoaded\", document.URL)"), 0.1f));
		// The folders after BeGone name the portal and the brand, giving "Kongregate - LastStand"
		// and brand id LastStand.
		Answer("BrandManager", "OnIFrameLoaded", "http://www.portal.example/BeGone/Kongregate/LastStand/");

		// Settings and logo load after the answer, so the test waits for both.
		Assert.True(Scene.Wait(() => BrandManager.GetBrandSettings() != null && BrandManager.GetBrandLogo() != null));
		Assert.Equal("Kongregate - LastStand", BrandManager.GetBrandName());
		Assert.Equal("LastStand", BrandManager.GetBrandSettings().brandId);
		Assert.False(BrandManager.GetBrandSettings().HasMapFilter);
	}

	[Fact]
	public void Portal_falls_back_after_a_second_and_reads_each_page_url()
	{
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", PortalUrl);
		Wake<BrandManager>("BrandManager");
		// At 0.9 s the domain is still Uninitialized; by 1.1 s it has fallen back to "NPlay -
		// Guerra".
		Engine.Run(0.9f);
		Assert.Equal(BrandManager.PlayerDomain.Uninitialized, BrandManager.GetPlayerDomain());
		Engine.Run(0.2f);
		Assert.Equal("NPlay - Guerra", BrandManager.GetBrandName());

		var pages = new Dictionary<string, string> {
			{ "http://www.portal.example/BeGone/", "NPlay - BeGone" },
			{ "http://portal.example/BeGone/NPlay/LastStand/index.html", "NPlay - LastStand" },
			{ "https://games.elsewhere.example/play", "NPlay - Guerra" },
		};
		// Each answer is read even after the fallback: a bare BeGone path gives "NPlay - BeGone",
		// a portal/brand path gives its pair, and a foreign host gives Guerra.
		foreach (var page in pages)
		{
			Answer("BrandManager", "OnIFrameLoaded", page.Key);
			Assert.Equal(page.Value, BrandManager.GetBrandName());
		}
		// Once the page reports it is framed, the URL that gave "NPlay - BeGone" yields the
		// fallback instead.
		Answer("BrandManager", "OnIFrameFramed", "1");
		Answer("BrandManager", "OnIFrameLoaded", "http://www.portal.example/BeGone/");
		Assert.Equal("NPlay - Guerra", BrandManager.GetBrandName());
	}

	[Fact]
	public void DomainHelper_reduces_urls_to_the_listed_domain_form()
	{
		// A file URL maps to localhost and other schemes to unknown; hosts are lowercased, the
		// port is dropped and two labels kept, and an IPv4 address keeps its last two parts.
		Assert.Equal("localhost", DomainHelper.GetDomain("file:///srv/data/Game.unity3d"));
		Assert.Equal("unknown", DomainHelper.GetDomain("ftp://portal.example/"));
		Assert.Equal("kongregate.com", DomainHelper.GetDomain("http://Chat.Kongregate.com:8080/gamez/x"));
		Assert.Equal("portal.example", DomainHelper.GetDomain("https://a.b.portal.example"));
		Assert.Equal("113.10", DomainHelper.GetDomain("http://10.0.113.10/BeGone/"));

		// Before the variable is set here, the URL is unchanged; afterwards "?" and
		// Globals.gameStartedAt are appended.
		Assert.Equal("x.json", DomainHelper.MakeUrlUnique("x.json"));
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", PortalUrl);
		Assert.Equal("x.json?" + Globals.gameStartedAt, DomainHelper.MakeUrlUnique("x.json"));
	}

	[Fact]
	public void Kongregate_answer_fills_the_account()
	{
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", KongregateUrl);
		GameLevels.Boot();
		Assert.True(Scene.RunUntil(() => Asked("kongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded')"), 0.1f));
		// The Kongregate URL sets this brand before any page answer.
		Assert.Equal("Kongregate - LastStand", BrandManager.GetBrandName());

		// The answer is "id|name|token"; the account is filled at once, with no wait needed.
		Answer("Kongregate", "OnKongregateAPILoaded", "4711|Pawn|kong-token");
		Assert.True(Kongregate.IsInitialized());
		Assert.Equal("Pawn", Globals.KongregateUserName);
		Assert.True(Globals.KongregateValid);
		// The stat submission shows up as the exact external call text.
		Kongregate.SubmitStat("kills", 3);
		Assert.Contains("kongregate.stats.submit(kills, 3)", Engine.External);
	}

	[Fact]
	public void Kongregate_leaves_guests_out_and_goes_away_elsewhere()
	{
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", KongregateUrl);
		Wake<BrandManager>("BrandManager");
		Wake<Kongregate>("Kongregate");
		Engine.Step();
		// Id 0 with name Guest stays invalid, and no name is stored.
		Answer("Kongregate", "OnKongregateAPILoaded", "0|Guest|");
		Assert.False(Globals.KongregateValid);
		Assert.Equal(string.Empty, Globals.KongregateUserName);

		// After a reset and a new page load, the Kongregate object removes itself within 0.1 s
		// without requesting the API.
		Engine.Reset();
		NewPage();
		GameLevels.SetPaths(Scene.Root, null);
		Wake<BrandManager>("BrandManager");
		Wake<Kongregate>("Kongregate");
		Engine.Run(0.1f);
		Assert.Null(GameObject.Find("Kongregate"));
		Assert.False(Asked("kongregateUnitySupport"));
	}

	[Fact]
	public void Playtomic_logs_the_view_and_the_join_and_sends_on_destroy()
	{
		// The Playtomic log lists are static, so clearing them leaves only this test's entries.
		Playtomic.Log.Queued.Clear();
		Playtomic.Log.Sent.Clear();
		GameLevels.Boot();
		// Waits up to 20 s for the menu's GuiPanels to appear.
		Assert.True(Scene.RunUntil(() => GameObject.Find("GuiPanels") != null, 20));
		Engine.Run(0.1f);
		Assert.Contains("view", Playtomic.Log.Queued);
		// With no brand set, the brand event reads "Brands/Unknown - ".
		Assert.Contains("custom Brands/Unknown - ", Playtomic.Log.Queued);

		GuiPanels.SetActivePanel(GuiPanels.Panel.ServerBrowser);
		ServerRoom room = new ServerRoom();
		room.serverInfo = new ServerInfo();
		room.serverInfo.arena = "Dock";
		// BestServer's arena supplies the level name in the join counter.
		Globals.BestServer = room;
		GuiPanels.SetActivePanel(GuiPanels.Panel.JoiningGame);
		Assert.Contains("play", Playtomic.Log.Queued);
		Assert.Contains("levelcounter Dock/Joins", Playtomic.Log.Queued);

		// Destroying the client moves the queued entries to Sent within one step.
		UnityEngine.Object.Destroy(GameObject.Find("PlaytomicClient"));
		Engine.Step();
		Assert.Empty(Playtomic.Log.Queued);
		Assert.Contains("levelcounter Dock/Joins", Playtomic.Log.Sent);
	}

	// The caller's coroutine: starts the service's and waits for it.
	static void Finish(MonoBehaviour service, IEnumerator send)
	{
		bool done = false;
		// Yielding on StartCoroutine inside Caller waits for the service's coroutine to end, and
		// only then sets done.
		service.StartCoroutine(Caller(service, send, () => done = true));
		Assert.True(Scene.Wait(() => done));
	}

	static IEnumerator Caller(MonoBehaviour service, IEnumerator send, Action done)
	{
		yield return service.StartCoroutine(send);
		done();
	}

	static T GetWeapons<T>(T r) where T : QuameLia_Response
	{
		// Each call wakes a new service object. The response passed in is returned, so callers can
		// read subclass fields.
		QuameLia_Weapons weapons = Wake<QuameLia_Weapons>("QuameLia_Weapons");
		Finish(weapons, weapons.GetWeapons(r));
		return r;
	}

	// A service that posts fields and a picture through the service base (none in the game does yet).
	class Upload : QuameLia_AbstractService
	{
		public IEnumerator Post(Dictionary<string, string> fields, Texture2D tex, QuameLia_Response r)
		{
			// Posts to nplay_userinfo under NPlay_Services.WebServiceUrl.
			return Send(NPlay_Services.WebServiceUrl + "nplay_userinfo", fields, tex, r);
		}
	}

	[Fact]
	public void Service_posts_fields_encrypted_and_the_texture_as_png()
	{
		Upload upload = Wake<Upload>("Upload");
		Texture2D tex = Scene.Tex(2, 1);
		tex.SetPixels(0, 0, 2, 1, new[] { Color.red, Color.blue });

		// No fields: a plain GET, the picture dropped.
		QuameLia_Response r = new QuameLia_Response();
		// With no fields, success stays false and no upload is recorded.
		Finish(upload, upload.Post(new Dictionary<string, string>(), tex, r));
		Assert.False(r.success);
		Assert.Empty(services.Uploads);

		// The same response object is reused; user 1002's reply lists Rook as the first friend,
		// and the texture arrives under "tex".
		Finish(upload, upload.Post(new Dictionary<string, string> { { "user_id", "1002" } }, tex, r));
		Assert.True(r.success);
		Assert.Equal("Rook", r.contentJson["friends"].list[0].str);
		byte[] png = services.Uploads["tex"];
		// Checks the PNG signature's first four bytes, then the header's big-endian width 2 and
		// height 1, which match the texture.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 0, 2, 0, 0, 0, 1 }, new[] { png[0], png[1], png[2], png[3], png[16], png[17], png[18], png[19], png[20], png[21], png[22], png[23] });
		MemoryStream pixels = new MemoryStream();
		// The first chunk's big-endian length starts at offset 33; its zlib data starts at 41.
		int idat = (png[33] << 24) | (png[34] << 16) | (png[35] << 8) | png[36];
		using (var z = new System.IO.Compression.ZLibStream(new MemoryStream(png, 41, idat), System.IO.Compression.CompressionMode.Decompress)) z.CopyTo(pixels);
		// One scanline: filter byte 0, then red and blue as RGBA.
		Assert.Equal(new byte[] { 0, 255, 0, 0, 255, 0, 0, 255, 255 }, pixels.ToArray());
	}

	[Fact]
	public void GetWeapons_returns_the_services_weapons()
	{
		QuameLia_Response r = GetWeapons(new QuameLia_Response());
		Assert.True(r.success);
		// The services list 10 weapons, the third being M4A1.
		Assert.Equal(10, r.contentJson["Weapons"].list.Count);
		Assert.Equal("M4A1", r.contentJson["Weapons"].list[2]["WeaponName"].str);
	}

	[Fact]
	public void GetWeapons_fails_on_errors_and_reads_plain_replies()
	{
		// A unique temporary folder per run, deleted in finally even when an assertion fails.
		string dir = Path.Combine(Path.GetTempPath(), "webtests-" + Guid.NewGuid().ToString("N"));
		string file = Path.Combine(dir, "quamelia_getweapons");
		Directory.CreateDirectory(dir);
		try
		{
			// A path the services don't serve returns the reason "Unknown service".
			QuameLia_Services.WebServiceUrl = services.Url + "elsewhere/";
			QuameLia_ReasonResponse refused = GetWeapons(new QuameLia_ReasonResponse());
			Assert.False(refused.success);
			Assert.Equal("Unknown service", refused.reason);

			// The service then reads its reply from the file quamelia_getweapons in that folder.
			QuameLia_Services.WebServiceUrl = new Uri(dir).AbsoluteUri + "/";
			// An empty body, truncated JSON, an undecodable content field and a missing file (null
			// deletes it) must each fail.
			foreach (string body in new[] { "", "{\"success\":1,", "{\"success\":1,\"content\":\"bm90IGEgY2lwaGVy\"}", null })
			{
				if (body != null) File.WriteAllText(file, body); else File.Delete(file);
				QuameLia_Response r = GetWeapons(new QuameLia_Response());
				Assert.False(r.success, "reply: " + body);
			}

			// A reply with no content field still succeeds; arena_id is read from the top level,
			// and reason stays empty.
			File.WriteAllText(file, "{\"success\":1,\"arena_id\":\"17\"}");
			QuameLia_SaveArenaResponse saved = GetWeapons(new QuameLia_SaveArenaResponse());
			Assert.True(saved.success);
			Assert.Equal("17", saved.arena_id);
			Assert.Equal(string.Empty, saved.reason);
		}
		finally { Directory.Delete(dir, true); }
	}
}
