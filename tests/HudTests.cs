// Tests of the in-game HUD (issue 12): player bars, round HUD, avatars, kill feed, aim and hit feedback.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HudTests
{


	static GUITexture Pic(Transform parent, string name, int w, int h)
	{
		GUITexture t = Scene.Add<GUITexture>(parent, name);
		t.texture = Scene.Tex(w, h);
		t.pixelInset = new Rect(0, 0, w, h);
		return t;
	}

	static readonly Texture2D standing = Scene.Tex(32, 32), crouching = Scene.Tex(32, 24);

	// The HUD as the arena's and the player's prefabs hold it: after Arena.Load, before the level is built.
	static void Build()
	{
		Transform gui = Arena.RequiredEntities.Find("GUI");
		Transform hud = Scene.Child(gui, "HUD");
		if (Arena.RequiredEntities.Find("GameplayOptions") == null) Scene.Add<GuiGameplayOptionsTabController>(Arena.RequiredEntities, "GameplayOptions");
		Scene.Add<GUIText>(hud, "GuiPing").gameObject.AddComponent<GuiPing>();
		Scene.Add<GUIText>(hud, "GuiFrameRate").gameObject.AddComponent<GuiFrameRate>();
		GuiPlayersAlive alive = Scene.Add<GuiPlayersAlive>(hud, "GuiPlayersAlive");
		alive.swatCounter = Counter(alive.transform, "SWAT");
		alive.militiaCounter = Counter(alive.transform, "Militia");
		GuiTopAvatarContainer top = Scene.Add<GuiTopAvatarContainer>(hud, "GuiTopAvatarContainer");
		top.avatarTopPrefab = AvatarPrefab();
		top.guiScoreboardTab = gui.Find("GuiScoreboardTab").GetComponent<GuiScoreboardTab>();
		GuiNotificationMessages feed = Scene.Add<GuiNotificationMessages>(hud, "GuiNotificationMessages");
		feed.guiSkin = GameLevels.Skin;
		feed.newNotificationAudio = new AudioClip();
		for (int style = 1; style <= 2; style++)
		{
			Crosshair c = Scene.Add<Crosshair>(hud, "Crosshair " + style);
			c.crosshairStyle = style;
			c.crosshair_top = Pic(c.transform, "Top", 2, 8);
			c.crosshair_bottom = Pic(c.transform, "Bottom", 2, 8);
			c.crosshair_left = Pic(c.transform, "Left", 8, 2);
			c.crosshair_right = Pic(c.transform, "Right", 8, 2);
			c.redDotGO = Pic(c.transform, "RedDot", 2, 2).gameObject;
		}
		Scene.Add<DamageIndicator>(hud, "DamageIndicator").damageIndicatorTexture = Scene.Tex(32, 64);
		Scene.Add<GradientOverlay>(hud, "GradientOverlay").gradientTexture = Scene.Tex(4, 256);
		ParticleEmitter numbers = Scene.Add<ParticleEmitter>(hud, "HealthParticles");
		numbers.gameObject.AddComponent<HealthParticles>().criticalParticleEmitter = Scene.Add<ParticleEmitter>(numbers.transform, "Critical");

		GameObject player = Arena.PlayerPrefab.gameObject;
		// The bars' owner on a child: copies on other players destroy their own object.
		HUD bars = Scene.Add<HUD>(Arena.PlayerPrefab, "HUD");
		bars.iconHealth = Scene.Tex(32, 32);
		bars.iconAmmo = Scene.Tex(32, 32);
		bars.iconStaminaStanding = standing;
		bars.iconStaminaCrouching = crouching;
		bars.progressBarPrefab = BarPrefab();
		bars.health = player.GetComponent<Health>();
		bars.playerController = player.GetComponent<PlayerController>();
		Scene.Add<NameDisplay>(Arena.PlayerPrefab, "NameDisplay").guiSkin = GameLevels.Skin;
		// The rifle's two-digit display, seven segments a digit.
		AmmoCounter counter = Scene.Add<AmmoCounter>(Arena.PlayerPrefab.Find("Look/WeaponTarget/Weapons/MP5"), "AmmoCounter");
		counter.digitMaterial = new Material((Shader)null);
		counter.digit1 = new Renderer[7];
		counter.digit2 = new Renderer[7];
		for (int i = 0; i < 7; i++)
		{
			counter.digit1[i] = Scene.Add<MeshRenderer>(counter.transform, "1." + i);
			counter.digit2[i] = Scene.Add<MeshRenderer>(counter.transform, "2." + i);
		}
		// The main camera in place of the views' lenses, looking along +z at both teams' spawns (SWAT at x = -40, Militia at +40).
		foreach (Camera lens in Arena.RequiredEntities.GetComponentsInChildren<Camera>(true)) lens.tag = "Untagged";
		Camera view = Scene.Add<Camera>(Arena.RequiredEntities, "MainCamera");
		view.gameObject.tag = "MainCamera";
		view.transform.position = new Vector3(0, 10, -60);
	}

	static GuiPlayersAlive.GuiCounter Counter(Transform parent, string name)
	{
		GuiPlayersAlive.GuiCounter c = new GuiPlayersAlive.GuiCounter();
		c.headerText = Scene.Add<GUIText>(parent, name);
		c.headerText.text = name;
		c.numberText = Scene.Add<GUIText>(parent, name + " Number");
		c.numberTextShadow = Scene.Add<GUIText>(parent, name + " Shadow");
		return c;
	}

	static GameObject BarPrefab()
	{
		GuiProgressBar bar = Scene.Add<GuiProgressBar>(Arena.Assets, "ProgressBar");
		bar.iconGuiTexture = Pic(bar.transform, "Icon", 32, 32);
		bar.messageGuiText = Scene.Add<GUIText>(bar.transform, "Message");
		bar.messageGuiTextShadow = Scene.Add<GUIText>(bar.transform, "Shadow");
		bar.progressCoverGuiTexture = Pic(bar.transform, "Cover", 91, 9);
		bar.backgroundGuiTexture = Pic(bar.transform, "Background", 140, 40);
		return bar.gameObject;
	}

	static Transform AvatarPrefab()
	{
		GuiAvatarTop a = Scene.Add<GuiAvatarTop>(Arena.Assets, "AvatarTop");
		a.iconGuiTexture = Pic(a.transform, "Icon", 33, 33);
		a.progressCoverGuiTexture = Pic(a.transform, "Cover", 31, 3);
		a.backgroundGuiTexture = Pic(a.transform, "Background", 35, 40);
		a.selectedTexture = Pic(a.transform, "Selected", 35, 40);
		a.deadTexture = Pic(a.transform, "Dead", 33, 33);
		a.spectateTexture = Pic(a.transform, "Spectate", 35, 40);
		a.confirmedKillTexture = Pic(a.transform, "ConfirmedKill", 33, 33);
		a.targetHitTexture = Pic(a.transform, "TargetHit", 33, 33);
		a.damageGoodText = Scene.Add<GUIText>(a.transform, "Damage");
		a.damageGoodShadowText = Scene.Add<GUIText>(a.transform, "DamageShadow");
		return a.transform;
	}

	// Joins with the HUD built, takes SWAT in the team window; a remote takes Militia and the round starts, both spawned.
	static NetworkPlayer Play(string room, out Arena.Remote remote, out NetworkPlayer enemy)
	{
		Globals.nickname = "Local";
		Arena.Load(room);
		Build();
		NetworkPlayer local = Arena.Joined();
		Arena.JoinTeam(0);
		Assert.True(Arena.RunUntil(() => local.physicalPlayer != null, 2));
		remote = new Arena.Remote();
		// The remote's info, with its clan.
		EventPlayerInfo info = Arena.Remote.Make<EventPlayerInfo>();
		info.name = "Remote";
		info.teamId = -1;
		info.clanId = 5;
		info.clanTitle = "[ABC] Wolves";
		info.avatarUrl = info.clanPhotoUrl = string.Empty;
		remote.Send(101, info);
		remote.SendJoinTeam(1);
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 10));
		enemy = PhotonHelper.GetPlayer(remote.Id);
		Arena.Run(0.5f);
		return local;
	}

	static List<GuiProgressBar> Bars()
	{
		List<GuiProgressBar> bars = new List<GuiProgressBar>();
		foreach (Object o in Object.FindObjectsOfType(typeof(GuiProgressBar))) bars.Add((GuiProgressBar)o);
		bars.Sort((a, b) => a.transform.localPosition.y.CompareTo(b.transform.localPosition.y));
		return bars;
	}

	[Fact]
	public void Player_bars()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-bars", out remote, out enemy);
		List<GuiProgressBar> bars = Bars();
		Assert.Equal(3, bars.Count);
		GuiProgressBar stamina = bars[0], ammo = bars[1], health = bars[2];
		Assert.Equal(30f / Screen.height, stamina.transform.localPosition.y, 4);
		Assert.Equal(new[] { "100", "30 | 120", "100" }, new[] { stamina.messageGuiText.text, ammo.messageGuiText.text, health.messageGuiText.text });
		Assert.Contains("30 | 120", Engine.Drawn);
		Assert.NotEqual(Color.red, ammo.backgroundGuiTexture.color);
		// Hit for 30: the health bar's cover hides 30 % of its 91 px.
		remote.SendDamage(PhotonHelper.LocalPlayerId, 30);
		Assert.True(Arena.RunUntil(() => health.messageGuiText.text == "70", 1));
		Assert.Equal(0.3f * 91, health.progressCoverGuiTexture.pixelInset.width, 3);

		// Crouched: the crouch icon; the knife: no count; grenades: the count alone.
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Crouching, true);
		Assert.Same(crouching, stamina.iconGuiTexture.texture);
		Assert.Equal(16f, stamina.iconGuiTexture.pixelInset.y);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Crouching, false);
		Assert.Same(standing, stamina.iconGuiTexture.texture);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Slot_1, true);
		Arena.Run(0.5f);
		Assert.Equal("-- | --", ammo.messageGuiText.text);
		// A warning while all the ammo left fits one magazine: the knife has none.
		Assert.Equal(Color.red, ammo.backgroundGuiTexture.color);
		Assert.Equal(Color.red, ammo.messageGuiText.material.color);
		new EventPurchaseWeapon(local.playerId, (int)PlayerConstants.eWeaponSlot.PROJECTILE, WeaponModel.WeaponType.Nade, 0);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Slot_4, true);
		Arena.Run(0.5f);
		WeaponModel nade = local.GetWeaponManager().GetCurrentWeapon();
		Assert.Equal(nade.GetMagazineAmmoRemaining().ToString(), ammo.messageGuiText.text);
		Assert.Equal(Color.white, ammo.backgroundGuiTexture.color);

		// The ShowHud option hides the bars and shows them again.
		Options().SetShowHud(false);
		Engine.Step();
		Assert.DoesNotContain("100", Engine.Drawn);
		Options().SetShowHud(true);
		Engine.Step();
		Assert.Contains("100", Engine.Drawn);
		remote.Leave();
	}

	static GuiGameplayOptionsTabController Options() { return (GuiGameplayOptionsTabController)Object.FindObjectOfType(typeof(GuiGameplayOptionsTabController)); }

	static T Find<T>() where T : Component
	{
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(T))) if (((T)o).transform.root.name != "Assets") return (T)o;
		return null;
	}

	[Fact]
	public void Round_hud()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-round", out remote, out enemy);
		GuiPlayersAlive alive = Find<GuiPlayersAlive>();
		Assert.Equal(new[] { "1", "1" }, new[] { alive.swatCounter.numberText.text, alive.militiaCounter.numberText.text });
		Assert.Equal(ColorHelper.blue, alive.swatCounter.numberText.material.color);
		// The remote dies: no Militia left alive.
		remote.SendDeath(local.playerId);
		Assert.True(Arena.RunUntil(() => !enemy.IsAlive, 1));
		Assert.Equal("0", alive.militiaCounter.numberTextShadow.text);

		// Ping and frame rate show with their options: the ping is half the room's average, here of the local 0 and the remote's 400.
		GUIText ping = Find<GuiPing>().guiText, fps = Find<GuiFrameRate>().guiText;
		Assert.False(ping.gameObject.activeSelf);
		Assert.False(fps.gameObject.activeSelf);
		new EventPlayerPing(local.playerId, 0);
		EventPlayerPing far = Arena.Remote.Make<EventPlayerPing>();
		far.ping = 400;
		remote.Send(116, far);
		Options().SetShowPing(true);
		Options().SetShowFramerate(true);
		Arena.Run(0.6f);
		Assert.Contains("100 ms", Engine.Drawn);
		Assert.Contains("60 fps", Engine.Drawn);
		Options().SetShowPing(false);
		Engine.Step();
		Assert.DoesNotContain(ping.text, Engine.Drawn);

		Options().SetShowHud(false);
		Assert.Equal(-2f, alive.transform.position.y);
		remote.Leave();

		// The status box (no caller in the game) draws its message from an OnGUI.
		new GameObject("StatusBox").AddComponent<StatusBox>();
		Engine.Step();
		Assert.Contains("3 | 9", Engine.Drawn);
	}

	static GuiAvatarTop Avatar(int playerId)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(GuiAvatarTop)))
			if (Scene.Field<int>(o, "playerId") == playerId) return (GuiAvatarTop)o;
		return null;
	}

	[Fact]
	public void Player_avatars()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-avatars", out remote, out enemy);
		GuiAvatarTop own = Avatar(local.playerId), other = Avatar(remote.Id);
		// SWAT from -103 px leftwards, Militia from 70 px rightwards, mirrored; the own avatar selected.
		Assert.Equal(-103f / Screen.width, own.transform.localPosition.x, 4);
		Assert.Equal(70f / Screen.width, other.transform.localPosition.x, 4);
		Assert.Equal(-35f, other.backgroundGuiTexture.pixelInset.width);
		Assert.True(own.selectedTexture.enabled);
		Assert.False(other.selectedTexture.enabled);
		// While alive, only the own team's health shows: the enemy's bar is covered.
		Assert.Equal(0f, own.progressCoverGuiTexture.pixelInset.width);
		Assert.Equal(31f, other.progressCoverGuiTexture.pixelInset.width);

		// A hit the local player deals shows on the enemy's avatar.
		new EventPlayerDamage(30, enemy.playerId, local.playerId, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
		Engine.Step();
		Assert.Contains("30", Engine.Drawn);
		Assert.Equal(1f, other.targetHitTexture.color.a);

		// Killed by the remote: its avatar marked as the killer, the own one dead, every health shown.
		remote.SendDamage(PhotonHelper.LocalPlayerId, 100);
		Assert.True(Arena.RunUntil(() => !local.IsAlive, 1));
		Engine.Step();
		Assert.True(own.deadTexture.enabled);
		Assert.True(other.selectedTexture.enabled);
		Assert.Equal(new Color(0.4f, 0, 0, 0.4f), other.selectedTexture.color);
		Assert.Equal(0.3f * 31, other.progressCoverGuiTexture.pixelInset.width, 3);
		Assert.Equal(Color.red, own.backgroundGuiTexture.color);
		new LocalEventSpectateChanged(local.playerId, remote.Id);
		Assert.True(other.spectateTexture.enabled);

		// A teammate ranked first (fewer deaths): the own avatar slides a place left, and back when it leaves.
		// The local player respawns in the frame the slide starts: it still slides, and its red background goes.
		Arena.Remote mate = new Arena.Remote();
		mate.SendPlayerInfo("Mate", 0, true);
		Assert.True(Arena.RunUntil(() => Avatar(mate.Id) != null, 1));
		new LocalEventPlayerSpawned(local.playerId, new Vector3(-40, 1, 0), 0);
		Arena.Run(0.7f);
		Assert.Equal(new[] { -136f / Screen.width, -103f / Screen.width }, new[] { own.transform.localPosition.x, Avatar(mate.Id).transform.localPosition.x });
		Assert.Equal(ColorHelper.blue / 2.0f, own.backgroundGuiTexture.color);
		mate.Leave();
		Assert.True(Arena.RunUntil(() => Avatar(mate.Id) == null, 1));
		Arena.Run(0.7f);
		Assert.Equal(-103f / Screen.width, own.transform.localPosition.x, 4);

		Options().SetShowHud(false);
		Assert.Equal(-2f, own.transform.parent.position.y);
		remote.Leave();
	}

	[Fact]
	public void Kill_feed()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-feed", out remote, out enemy);
		// Killed with the remote's knife: a line with the names, clan tag and damage type.
		remote.SendDamage(PhotonHelper.LocalPlayerId, 100, EventPlayerDamage.DamageTypes.Melee);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains(" - MELEE!"), 1));
		List<string> drawn = Engine.Drawn;
		int at = drawn.IndexOf(" killed") - 1;
		Assert.Equal(new[] { "[ABC] Remote", " killed", " Local", " - MELEE!" }, drawn.GetRange(at, 4).ToArray());
		GuiNotificationMessage first = (GuiNotificationMessage)Object.FindObjectOfType(typeof(GuiNotificationMessage));
		Assert.Equal(new[] { 1, 0 }, new[] { first.attackerTeamId, first.victimTeamId });
		Engine.Run(0.5f);
		Assert.Equal(1f, Scene.Field<float>(first, "textAlpha"), 3);

		// A second line; the first moves a row (20 px) down.
		remote.SendDeath(local.playerId, EventPlayerDamage.DamageTypes.Head);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains(" - HEADSHOT!"), 1));
		Assert.Contains(" [ABC] Remote", Engine.Drawn);
		Engine.Run(0.5f);
		Assert.Equal(-20f, Scene.Field<float>(first, "textOffset"), 3);

		// Each line fades out after 15 s and is gone half a second later.
		Engine.Run(14.6f);
		Assert.DoesNotContain(" - MELEE!", Engine.Drawn);
		Assert.Contains(" - HEADSHOT!", Engine.Drawn);
		Engine.Run(1f);
		Assert.DoesNotContain(" - HEADSHOT!", Engine.Drawn);
		remote.Leave();
	}

	static Crosshair Cross(int style)
	{
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(Crosshair))) if (((Crosshair)o).crosshairStyle == style && ((Crosshair)o).transform.root.name != "Assets") return (Crosshair)o;
		return null;
	}

	// The lit segments of a digit.
	static string Lit(Renderer[] digit)
	{
		string lit = string.Empty;
		for (int i = 0; i < 7; i++) if (digit[i].enabled) lit += i;
		return lit;
	}

	[Fact]
	public void Aim_and_hit_feedback()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-aim", out remote, out enemy);
		// The crosshair of the chosen style, its arms spread by half the weapon's combined accuracy.
		Crosshair cross = Cross(1);
		Assert.True(cross.crosshair_top.gameObject.activeInHierarchy);
		Assert.False(Cross(2).gameObject.activeSelf);
		float spread = local.GetWeaponManager().GetCurrentWeapon().GetCombinedAccuracy(false) * 0.5f;
		Assert.True(spread > 0);
		Assert.Equal(new[] { spread, -spread }, new[] { cross.crosshair_top.pixelInset.y, cross.crosshair_left.pixelInset.x });
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Accuracy, true);
		Assert.False(cross.crosshair_top.gameObject.activeInHierarchy);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Accuracy, false);
		Assert.True(cross.crosshair_top.gameObject.activeInHierarchy);

		// The rifle's display: a full magazine (30) green, then one shot (29) yellow.
		AmmoCounter counter = local.physicalPlayer.GetComponentInChildren<AmmoCounter>();
		Assert.Equal(new[] { "02356", "012456" }, new[] { Lit(counter.digit1), Lit(counter.digit2) });
		Assert.Equal(Color.green, counter.digitMaterial.color);
		Scene.Press(KeyCode.Mouse0);
		Assert.Equal(new[] { "02346", "012356" }, new[] { Lit(counter.digit1), Lit(counter.digit2) });
		Assert.Equal(Color.yellow, counter.digitMaterial.color);
		Options().SetCrosshairStyle(2);
		Assert.False(cross.gameObject.activeSelf);
		Assert.True(Cross(2).gameObject.activeSelf);

		// A hit dealt: its digits fly from the victim, a headshot adds a critical burst.
		HealthParticles numbers = Find<HealthParticles>();
		new EventPlayerDamage(42, enemy.playerId, local.playerId, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.MP5);
		Particle[] digits = numbers.particleEmitter.particles;
		Assert.Equal(2, digits.Length);
		Assert.Equal(new[] { 0.4f, 0.2f, 0.1f }, new[] { digits[0].color.r, digits[1].color.r, digits[1].color.g });
		Assert.Equal(enemy.physicalPlayer.Find("CameraPositions/Spectator").position, digits[0].position);
		Assert.Single(numbers.criticalParticleEmitter.particles);

		// A hit taken: an arrow towards the attacker (to the right), fading out in 2.5 s.
		DamageIndicator arrow = Find<DamageIndicator>();
		Assert.False(arrow.enabled);
		remote.SendDamage(PhotonHelper.LocalPlayerId, 10);
		Assert.True(Arena.RunUntil(() => arrow.enabled, 1));
		Engine.Step();
		Assert.Equal(90f, Scene.Field<float>(arrow, "dir"), 1);
		Engine.Run(2.6f);
		Assert.False(arrow.enabled);

		// Death: the gradient on, the crosshair off, every name shown; binoculars toggle the gradient.
		GradientOverlay gradient = Find<GradientOverlay>();
		Assert.False(gradient.enabled);
		remote.SendDamage(PhotonHelper.LocalPlayerId, 100);
		Assert.True(Arena.RunUntil(() => !local.IsAlive, 1));
		Engine.Step();
		Assert.True(gradient.enabled);
		Assert.False(Cross(2).gameObject.activeSelf);
		Assert.Contains("[ABC] Remote", Engine.Drawn);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Binoculars, true);
		Assert.False(gradient.enabled);
		remote.Leave();
	}

	[Fact]
	public void Name_tags_show_teammates_while_alive_none_with_the_option_off_and_everyone_when_dead()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-names", out remote, out enemy);
		Arena.Remote mate = new Arena.Remote();
		mate.SendPlayerInfo("Mate", 0, true);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Mate"), 1));
		Assert.DoesNotContain("[ABC] Remote", Engine.Drawn);
		Options().SetShowPlayerNames("Disabled");
		Engine.Step();
		Assert.DoesNotContain("Mate", Engine.Drawn);
		remote.SendDamage(PhotonHelper.LocalPlayerId, 100);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Mate") && Engine.Drawn.Contains("[ABC] Remote"), 1));
		mate.Leave();
		remote.Leave();
	}

	[Fact]
	public void Damage_arrow_ignores_grenades_falls_hits_on_others_and_the_option_off()
	{
		Arena.Remote remote;
		NetworkPlayer enemy;
		NetworkPlayer local = Play("hud-arrow", out remote, out enemy);
		DamageIndicator arrow = Find<DamageIndicator>();
		remote.SendDamage(PhotonHelper.LocalPlayerId, 1, EventPlayerDamage.DamageTypes.Nade);
		remote.SendDamage(PhotonHelper.LocalPlayerId, 1, EventPlayerDamage.DamageTypes.Fall);
		new EventPlayerDamage(1, enemy.playerId, local.playerId, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.MP5);
		GuiGameplayOptionsTab.showDamageIndicator = false;
		remote.SendDamage(PhotonHelper.LocalPlayerId, 1);
		Arena.Run(0.3f);
		GuiGameplayOptionsTab.showDamageIndicator = true;
		Assert.Equal(97f, local.physicalPlayer.GetComponent<Health>().GetHealth());
		Assert.False(arrow.enabled);
		remote.SendDamage(PhotonHelper.LocalPlayerId, 1);
		Assert.True(Arena.RunUntil(() => arrow.enabled, 1));
		remote.Leave();
	}

	class StatusBox : MonoBehaviour
	{
		void OnGUI() { GuiStatusBox.DrawStatusBox(10, 10, Scene.Tex(32, 32), "3 | 9", 0.1f, Scene.Tex(95, 9), true); }
	}
}
