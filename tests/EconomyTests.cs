/*
 * End-to-end tests of the shop, attachments, cash display and cash achievements. Spawn first fits
 * the shared player prefab with a view camera and an MP5 model that has CCO and CMOR mount points.
 * It then joins a room named per test and spawns on SWAT in first person. Tests set cash, press
 * keys and click drawn labels by their text, or raise game events directly. They then check
 * unlocks, slots, cash and the strings in Engine.Drawn. Enemy adds a Militia remote so a round can
 * start, and Achievements records payouts as "message cash" strings for exact comparison.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EconomyTests
{

	// The player prefab's parts the economy reaches: the view camera and the MP5's model with CCO and CMOR points.
	static void Equip()
	{
		// These changes go on the prefab before Spawn joins a team, so the body spawned from it
		// carries them.
		Transform prefab = Arena.PlayerPrefab;
		GameObject view = new GameObject("Camera");
		// The MainCamera tag makes this the camera that Unity's Camera.main returns.
		view.tag = "MainCamera";
		view.AddComponent<Camera>();
		view.transform.parent = prefab.Find("Look");
		view.transform.localPosition = Vector3.zero;
		GameObject model = Scene.Child(prefab.Find("Graphics"), "MP5 Model").gameObject;
		AttachmentManager attachments = model.AddComponent<AttachmentManager>();
		attachments.attachmentPointParent = model.transform;
		// Both iron-sight lists share one empty array, so sight toggles have no objects to switch.
		attachments.ironSightsOn = attachments.ironSightsOff = new GameObject[0];
		List<GameObject> parts = new List<GameObject>();
		foreach (string name in new[] { "OPTIC_CCO", "OPTIC_CMOR" })
		{
			// Each optic gets an empty mount named after it under the model. Its prefab is fetched
			// from Arena.Assets by the same name, so the prefab array follows the order CCO, then
			// CMOR.
			new GameObject(name).transform.parent = model.transform;
			GameObject part = Scene.Child(Arena.Assets, name).gameObject;
			parts.Add(part);
		}
		attachments.attachmentPrefabs = parts.ToArray();
		model.AddComponent<WeaponModelThirdPerson>().weaponType = WeaponModel.WeaponType.MP5;
	}

	// The local player joined on its own room and spawned for SWAT, in first person.
	static NetworkPlayer Spawn(string room)
	{
		NetworkPlayer local = Arena.Join(room);
		Equip();
		// The preference is set before the team join so the spawned body starts in first person.
		GuiGameplayOptionsTab.cameraView = FirstPersonCamera.PreferenceName;
		Arena.JoinTeam(0);
		// The wait's result is not asserted here. A missing body surfaces in the test's later
		// asserts instead.
		Arena.RunUntil(() => local.physicalPlayer != null, 2);
		Engine.Run(0.5f);
		return local;
	}

	// A remote player on Militia, which lets the master start a round; returns once the round started and the local player respawned.
	static Arena.Remote Enemy(NetworkPlayer local)
	{
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Enemy", 1);
		remote.SendJoinTeam(1);
		// This waits only for RoundStart. The round start respawns the local player, so the body
		// is awaited again before returning.
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundStart, 5));
		Arena.RunUntil(() => local.physicalPlayer != null, 2);
		Engine.Run(0.5f);
		return remote;
	}

	// The cash display of the HUD: GuiCash with its text and shadow under one parent.
	static void CashHud()
	{
		Transform gui = Arena.Entities.Find("GUI");
		Transform texts = Scene.Child(gui, "CashTexts");
		GUIText text = Scene.Add<GUIText>(texts, "Cash"), shadow = Scene.Add<GUIText>(texts, "CashShadow");
		GameObject go = Scene.Child(gui, "GuiCash").gameObject;
		go.AddComponent<AudioSource>();
		GuiCash cash = go.AddComponent<GuiCash>();
		cash.guiSkin = GameLevels.Skin;
		cash.cashGuiText = text;
		cash.cashGuiTextShadow = shadow;
		// One step lets GuiCash run with these references set before a test changes the cash.
		Engine.Step();
	}

	// The local player's achievements from now on, as "message cash" (the event manager keeps its listeners weakly: a static one here).
	static readonly List<string> paid = new List<string>();
	static List<string> Achievements()
	{
		// Clearing the shared list restarts the record. Each payout is stored as message and value
		// joined by a space, for example "Team Win 500".
		paid.Clear();
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventAchievement>(e => paid.Add(e.message + " " + e.cashValue));
		return paid;
	}

	[Fact]
	public void Buy_weapons()
	{
		NetworkPlayer local = Spawn("economy-buy");
		Arena.Remote remote = new Arena.Remote();
		CashManager cash = local.GetCashManager();
		WeaponManager weapons = local.GetWeaponManager();
		// From 3500, the $3100 purchase leaves 400. The $4750 click then goes through with only
		// 400 left, so cash stays 400 and the Sniper stays locked.
		cash.SetCash(3500);
		Engine.Step();
		// Just after spawning, the prompt shows 0:29 of buy time left.
		Assert.Contains("Press 'B' to Buy Weapons (0:29)", Engine.Drawn);
		Scene.Press(KeyCode.B);
		Assert.True(GuiShop.IsVisible());
		Assert.Contains("You Are In A Buy Zone\nYou Can Change Weapons For 0:29 More Seconds\nYou Can Upgrade Weapons Anytime Anywhere", Engine.Drawn);
		Engine.Click("$3100");
		Engine.Step();
		Engine.Click("$4750");
		Engine.Step();
		Assert.True(weapons.IsWeaponTypeUnlocked(WeaponModel.WeaponType.M4A1));
		Assert.Equal(WeaponModel.WeaponType.M4A1, weapons.GetSlot(3).weaponType);
		Assert.Equal(400, cash.GetCash());
		Assert.False(weapons.IsWeaponTypeUnlocked(WeaponModel.WeaponType.Sniper));
		// The owned MP5 is selected again for nothing.
		Engine.Click("SELECT");
		Engine.Step();
		// Reselecting the MP5 puts it back in slot 3 without changing the 400. By then the remote
		// must have received exactly two 118 messages.
		Assert.Equal(WeaponModel.WeaponType.MP5, weapons.GetSlot(3).weaponType);
		Assert.Equal(400, cash.GetCash());
		Assert.True(Arena.RunUntil(() => remote.Got(118).Count == 2, 1));
		remote.Leave();
	}

	[Fact]
	public void Buy_zone_rules()
	{
		NetworkPlayer local = Spawn("economy-zone");
		WeaponManager weapons = local.GetWeaponManager();
		local.GetCashManager().SetCash(5000);
		// In the other team's zone the shop opens but sells nothing.
		local.physicalPlayer.position = new Vector3(40, 1, 0);
		Scene.Press(KeyCode.B);
		Assert.True(GuiShop.IsVisible());
		Assert.False(GuiShop.inActiveBuyZone);
		Engine.Click("$1700");
		Engine.Step();
		Assert.False(weapons.IsWeaponTypeUnlocked(WeaponModel.WeaponType.MP7));
		// Back in its own zone, Tab closes the shop for the scoreboard, where buying stops too.
		local.physicalPlayer.position = new Vector3(-40, 1, 0);
		// Tab replaces the shop with the pause window, and buying stops while that is open. A
		// second Tab restores the buy zone.
		Scene.Press(KeyCode.Tab);
		Assert.False(GuiShop.IsVisible());
		Assert.True(GuiPauseWindow.IsVisible());
		Assert.False(GuiShop.inActiveBuyZone);
		Scene.Press(KeyCode.Tab);
		Assert.True(GuiShop.inActiveBuyZone);
		// Escape closes it too (and pauses).
		Scene.Press(KeyCode.B);
		Assert.True(GuiShop.IsVisible());
		Scene.Press(KeyCode.Escape);
		Assert.False(GuiShop.IsVisible());
		// This Tab is the same key that hid the pause window above, so the timer below runs
		// unpaused.
		Scene.Press(KeyCode.Tab);
		// After the 30 s, buying stops.
		Engine.Run(31);
		Assert.False(GuiShop.inActiveBuyZone);
		// Dead, anywhere.
		new EventDeath(local.playerId, local.playerId, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
		Engine.Step();
		Assert.True(GuiShop.inActiveBuyZone);
		Assert.Contains("Press 'B' to Buy Weapons for the Next Round", Engine.Drawn);
		Scene.Press(KeyCode.B);
		Engine.Click("$1700");
		Engine.Step();
		Assert.True(weapons.IsWeaponTypeUnlocked(WeaponModel.WeaponType.MP7));
		// Not at match over.
		new EventMatchOver(local.playerId, 0);
		Engine.Step();
		Assert.False(GuiShop.inActiveBuyZone);
	}

	[Fact]
	public void Attachments()
	{
		NetworkPlayer local = Spawn("economy-attach");
		Arena.Remote remote = new Arena.Remote();
		local.GetCashManager().SetCash(1000);
		WeaponManager weapons = local.GetWeaponManager();
		Transform model = local.physicalPlayer.Find("Graphics/MP5 Model");
		Scene.Press(KeyCode.B);
		// What the shop's customize button on the MP5 does.
		GuiShop.ToggleVisible();
		Arena.Entities.GetComponentInChildren<GuiCustomize>().weaponType = WeaponModel.WeaponType.MP5;
		GuiCustomize.ToggleVisible();
		Engine.Step();
		Assert.Contains("CCO Sight", Engine.Drawn);
		// The $400 CCO brings 1000 down to 600 and activates its mount. The stats then show
		// "Accuracy Zoomed: 88", with "+4.0" as the very next drawn string.
		Engine.Click("$400");
		Engine.Run(0.1f);
		Assert.True(weapons.IsAttachmentAttached(WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.OpticCCO));
		Assert.Equal(600, local.GetCashManager().GetCash());
		Assert.True(model.Find("OPTIC_CCO").gameObject.activeSelf);
		Assert.Equal(new[] { "Accuracy Zoomed: 88", "+4.0" }, Engine.Drawn.GetRange(Engine.Drawn.IndexOf("Accuracy Zoomed: 88"), 2));
		// The CMOR sight replaces it.
		Engine.Click("$300");
		Engine.Run(0.1f);
		Assert.False(weapons.IsAttachmentAttached(WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.OpticCCO));
		Assert.True(weapons.IsAttachmentAttached(WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.OpticCMOR));
		Assert.False(model.Find("OPTIC_CCO").gameObject.activeSelf);
		Assert.True(model.Find("OPTIC_CMOR").gameObject.activeSelf);
		// The owned CCO goes back on for nothing.
		Engine.Click("Attach");
		Engine.Run(0.1f);
		Assert.True(weapons.IsAttachmentAttached(WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.OpticCCO));
		Assert.Equal(300, local.GetCashManager().GetCash());
		// The Extended Clip entry is drawn two steps after Mods is clicked. Within 1 s the remote
		// must then hold two 122 messages and three 123 messages.
		Engine.Click("Mods");
		Engine.Step();
		Engine.Step();
		Assert.Contains("Extended Clip", Engine.Drawn);
		Assert.True(Arena.RunUntil(() => remote.Got(122).Count == 2 && remote.Got(123).Count == 3, 1));
		remote.Leave();
	}

	[Fact]
	public void Attachment_changes()
	{
		NetworkPlayer local = Spawn("economy-mods");
		WeaponManager weapons = local.GetWeaponManager();
		int id = local.playerId;
		// Only the sniper optic goes through a purchase event before being toggled. The Machinegun
		// and MP5 changes are toggled on directly.
		new EventPurchaseAttachment(id, WeaponModel.WeaponType.Sniper, AttachmentModel.AttachmentType.OpticSniper, 0);
		new EventToggleAttachment(id, WeaponModel.WeaponType.Sniper, AttachmentModel.AttachmentType.OpticSniper);
		new EventToggleAttachment(id, WeaponModel.WeaponType.Machinegun, AttachmentModel.AttachmentType.ExtendedClip);
		new EventToggleAttachment(id, WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.IncendiaryAmmo);
		new EventToggleAttachment(id, WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.ExplosiveAmmo);
		// The weapon's own change replaces the shared one; the scope replaced the M4A1-style irons the sniper starts with.
		Assert.Equal(10f, weapons.GetCustomizedWeapon(WeaponModel.WeaponType.Sniper).attributes[WeaponModel.AttributeType.ZoomFov]);
		Assert.False(weapons.IsAttachmentAttached(WeaponModel.WeaponType.Sniper, AttachmentModel.AttachmentType.Irons));
		WeaponModel machinegun = weapons.GetCustomizedWeapon(WeaponModel.WeaponType.Machinegun);
		// The extended clip gives the Machinegun a capacity of 150 and a reload time of 5.3 s,
		// compared to 3 digits.
		Assert.Equal(150, machinegun.GetMagazineAmmoCapacity());
		Assert.Equal(5.3f, machinegun.GetReloadTime(), 3);
		WeaponModel mp5 = weapons.GetCustomizedWeapon(WeaponModel.WeaponType.MP5);
		Assert.Equal(26f, mp5.attributes[WeaponModel.AttributeType.DamageBody]);
		Assert.Equal(60f, mp5.attributes[WeaponModel.AttributeType.DamageHead]);
		// Toggling a fitted one takes it off.
		new EventToggleAttachment(id, WeaponModel.WeaponType.MP5, AttachmentModel.AttachmentType.ExplosiveAmmo);
		// With explosive ammo removed, the MP5's body damage falls from 26 back to 22, the same
		// amount the MP5's body shot dealt in the combat tests.
		Assert.Equal(22f, weapons.GetCustomizedWeapon(WeaponModel.WeaponType.MP5).attributes[WeaponModel.AttributeType.DamageBody]);
	}

	[Fact]
	public void Cash()
	{
		NetworkPlayer local = Spawn("economy-cash");
		CashHud();
		local.GetCashManager().SetCash(2934);
		Scene.Press(KeyCode.B);
		Engine.Click("$1700");
		// 2934 − 1700 = 1234, which must be drawn as "$1,234" with a comma within 0.6 s, next to
		// the purchase line.
		Engine.Run(0.6f);
		Assert.Contains("$1,234", Engine.Drawn);
		Assert.Contains("-$1,700 Purchased Weapon", Engine.Drawn);
		Engine.Run(9);
		// After 9 more seconds the purchase line is no longer drawn.
		Assert.DoesNotContain("-$1,700 Purchased Weapon", Engine.Drawn);
	}

	[Fact]
	public void Ammo_restock()
	{
		NetworkPlayer local = Spawn("economy-restock");
		Transform old = local.physicalPlayer; // the body the round start destroys: its MP5 must not restock too
		Arena.Remote remote = Enemy(local);
		CashManager cash = local.GetCashManager();
		cash.SetCash(1000);
		// This is read after the round start, so it is the weapon held by the respawned body.
		WeaponModel mp5 = local.GetWeaponManager().GetCurrentWeapon();
		mp5.SetReserveAmmoRemaining(0);
		local.physicalPlayer.position = new Vector3(0, 1, 29);
		Engine.Run(0.2f);
		Assert.Contains("Hold 'E' to Restock Ammo", Engine.Drawn);
		// Holding E for 0.5 s fills the reserve to 60, and 1.2 s in all reaches 120. Cash drops
		// from 1000 to 700, so 300 pays for the 120 rounds.
		Input.SetKey(KeyCode.E, true);
		Engine.Run(0.5f);
		Assert.Equal(60, mp5.GetReserveAmmoRemaining());
		Engine.Run(0.7f);
		Input.SetKey(KeyCode.E, false);
		Engine.Step();
		Assert.Equal(120, mp5.GetReserveAmmoRemaining());
		Assert.Equal(700, cash.GetCash());
		// At z = 20 the body is out of reach of the supply, and the prompt must disappear.
		local.physicalPlayer.position = new Vector3(0, 1, 20);
		Engine.Run(0.2f);
		Assert.DoesNotContain("Hold 'E' to Restock Ammo", Engine.Drawn);
		// KeepAlive holds a reference to the old body until this point, so the body stays
		// reachable during the whole restock.
		System.GC.KeepAlive(old);
		remote.Leave();
	}

	[Fact]
	public void Cash_achievements()
	{
		NetworkPlayer local = Spawn("economy-kill");
		CashHud();
		Arena.Remote remote = Enemy(local);
		// The wait for InProgress is not asserted. Up to 6 s is allowed.
		Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 6);
		remote.SendDeath(local.playerId, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
		// The last enemy down also ends the round: Team Win and Still Alive.
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("+$200 Still Alive"), 1));
		foreach (string line in new[] { "+$500 Killed Enemy", "+$300 First Kill", "+$300 Decisive Kill", "+$500 Team Win", "$1,800" })
			Assert.Contains(line, Engine.Drawn);
		remote.Leave();
	}

	[Fact]
	public void Streaks_and_multi_kills()
	{
		NetworkPlayer local = Spawn("economy-streak");
		Arena.Remote remote = Enemy(local);
		Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 6);
		List<string> paid = Achievements();
		// Five kills come 1 s apart, the fifth by melee. From the second kill on, each pays
		// Multi-Kill at 300 × count, from x2 = 600 up to x5 = 1500. The streak pays 500 once, at
		// 5.
		for (int i = 0; i < 5; i++)
		{
			remote.SendDeath(local.playerId, i == 4 ? EventPlayerDamage.DamageTypes.Melee : EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
			Arena.Run(1);
		}
		// After a 4 s gap the grenade kill starts no x6 Multi-Kill, and it pays Grenade Kill 600.
		Engine.Run(4);
		remote.SendDeath(local.playerId, EventPlayerDamage.DamageTypes.Nade, WeaponModel.WeaponType.MP5);
		Arena.Run(0.5f);
		Assert.Equal(new[] { "Multi-Kill (x2) 600", "Multi-Kill (x3) 900", "Multi-Kill (x4) 1200", "Multi-Kill (x5) 1500" }, paid.FindAll(p => p.StartsWith("Multi-Kill")));
		Assert.Equal(new[] { "Kill Streak (x5) 500" }, paid.FindAll(p => p.StartsWith("Kill Streak")));
		Assert.Contains("Melee Kill 600", paid);
		Assert.Contains("Grenade Kill 600", paid);
		remote.Leave();
	}

	[Fact]
	public void Cross_kill()
	{
		NetworkPlayer local = Spawn("economy-cross");
		Arena.Remote remote = Enemy(local);
		Arena.Remote other = new Arena.Remote();
		// A second remote joins Militia, so the other team has two players.
		other.SendPlayerInfo("Other", 1);
		other.SendJoinTeam(1);
		Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 6);
		List<string> paid = Achievements();
		remote.SendDeath(local.playerId, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
		Arena.Run(0.3f);
		// Killed by the player it had killed (its grenade), then its own grenade kills another: one Cross Kill.
		new EventDeath(local.playerId, remote.Id, EventPlayerDamage.DamageTypes.Nade, WeaponModel.WeaponType.Nade);
		Arena.Run(0.3f);
		other.SendDeath(local.playerId, EventPlayerDamage.DamageTypes.Nade, WeaponModel.WeaponType.MP5);
		Arena.Run(0.3f);
		// The sequence must pay exactly one Cross Kill, worth 100, along with the Grenade Kill for
		// the last death.
		Assert.Equal(new[] { "Cross Kill 100" }, paid.FindAll(p => p.StartsWith("Cross Kill")));
		Assert.Contains("Grenade Kill 600", paid);
		remote.Leave();
		other.Leave();
	}

	[Fact]
	public void Round_achievements()
	{
		NetworkPlayer local = Spawn("economy-rounds");
		Arena.Remote remote = Enemy(local);
		List<string> paid = Achievements();
		for (int i = 0; i < 5; i++)
			new EventRoundOver(local.playerId, (byte)(i < 4 ? 1 : 0));
		Assert.Equal(new[] { "Still Alive 200", "Still Alive 200", "Losing Team Loyalty (3 Losses in a Row) 500", "Still Alive 200", "Losing Team Loyalty (4 Losses in a Row) 500",
			"Still Alive 200", "Team Win 500", "Loyalty Bonus (5 Rounds Played) 1000", "Still Alive 200" }, paid);
		paid.Clear();
		// A new match: weapons and cash reset, then the New Match Bonus.
		local.GetWeaponManager().UnlockWeaponType(WeaponModel.WeaponType.M4A1);
		new EventMatchOver(local.playerId, 0);
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundStart, 20));
		Assert.Equal(new[] { "New Match Bonus 1000" }, paid);
		Assert.Equal(1000, local.GetCashManager().GetCash());
		Assert.False(local.GetWeaponManager().IsWeaponTypeUnlocked(WeaponModel.WeaponType.M4A1));
		remote.Leave();
	}
}
