// Tests of the in-game HUD (issue 12): player bars, round HUD, avatars, kill feed, aim and hit feedback.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudTests
{
	static Texture2D Tex(int w, int h) { return new Texture2D(w, h, TextureFormat.RGBA32, false); }

	static T Add<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static GUITexture Pic(Transform parent, string name, int w, int h)
	{
		GUITexture t = Add<GUITexture>(parent, name);
		t.texture = Tex(w, h);
		t.pixelInset = new Rect(0, 0, w, h);
		return t;
	}

	static readonly Texture2D standing = Tex(32, 32), crouching = Tex(32, 24);

	// The HUD as the arena's and the player's prefabs hold it: after Arena.Load, before the level is built.
	static void Build()
	{
		Transform gui = Arena.RequiredEntities.Find("GUI");
		Transform hud = new GameObject("HUD").transform;
		hud.parent = gui;
		if (Arena.RequiredEntities.Find("GameplayOptions") == null) Add<GuiGameplayOptionsTabController>(Arena.RequiredEntities, "GameplayOptions");
		Add<GUIText>(hud, "GuiPing").gameObject.AddComponent<GuiPing>();
		Add<GUIText>(hud, "GuiFrameRate").gameObject.AddComponent<GuiFrameRate>();
		GuiPlayersAlive alive = Add<GuiPlayersAlive>(hud, "GuiPlayersAlive");
		alive.swatCounter = Counter(alive.transform, "SWAT");
		alive.militiaCounter = Counter(alive.transform, "Militia");
		GuiTopAvatarContainer top = Add<GuiTopAvatarContainer>(hud, "GuiTopAvatarContainer");
		top.avatarTopPrefab = AvatarPrefab();
		top.guiScoreboardTab = gui.Find("GuiScoreboardTab").GetComponent<GuiScoreboardTab>();
		GuiNotificationMessages feed = Add<GuiNotificationMessages>(hud, "GuiNotificationMessages");
		feed.guiSkin = GameLevels.Skin;
		feed.newNotificationAudio = new AudioClip();
		for (int style = 1; style <= 2; style++)
		{
			Crosshair c = Add<Crosshair>(hud, "Crosshair " + style);
			c.crosshairStyle = style;
			c.crosshair_top = Pic(c.transform, "Top", 2, 8);
			c.crosshair_bottom = Pic(c.transform, "Bottom", 2, 8);
			c.crosshair_left = Pic(c.transform, "Left", 8, 2);
			c.crosshair_right = Pic(c.transform, "Right", 8, 2);
			c.redDotGO = Pic(c.transform, "RedDot", 2, 2).gameObject;
		}
		Add<DamageIndicator>(hud, "DamageIndicator").damageIndicatorTexture = Tex(32, 64);
		Add<GradientOverlay>(hud, "GradientOverlay").gradientTexture = Tex(4, 256);
		ParticleEmitter numbers = Add<ParticleEmitter>(hud, "HealthParticles");
		numbers.gameObject.AddComponent<HealthParticles>().criticalParticleEmitter = Add<ParticleEmitter>(numbers.transform, "Critical");

		GameObject player = Arena.PlayerPrefab.gameObject;
		HUD bars = player.AddComponent<HUD>();
		bars.iconHealth = Tex(32, 32);
		bars.iconAmmo = Tex(32, 32);
		bars.iconStaminaStanding = standing;
		bars.iconStaminaCrouching = crouching;
		bars.progressBarPrefab = BarPrefab();
		bars.health = player.GetComponent<Health>();
		bars.playerController = player.GetComponent<PlayerController>();
		Add<NameDisplay>(Arena.PlayerPrefab, "NameDisplay").guiSkin = GameLevels.Skin;
	}

	static GuiPlayersAlive.GuiCounter Counter(Transform parent, string name)
	{
		GuiPlayersAlive.GuiCounter c = new GuiPlayersAlive.GuiCounter();
		c.headerText = Add<GUIText>(parent, name);
		c.headerText.text = name;
		c.numberText = Add<GUIText>(parent, name + " Number");
		c.numberTextShadow = Add<GUIText>(parent, name + " Shadow");
		return c;
	}

	static GameObject BarPrefab()
	{
		GuiProgressBar bar = Add<GuiProgressBar>(Arena.Assets, "ProgressBar");
		bar.iconGuiTexture = Pic(bar.transform, "Icon", 32, 32);
		bar.messageGuiText = Add<GUIText>(bar.transform, "Message");
		bar.messageGuiTextShadow = Add<GUIText>(bar.transform, "Shadow");
		bar.progressCoverGuiTexture = Pic(bar.transform, "Cover", 91, 9);
		bar.backgroundGuiTexture = Pic(bar.transform, "Background", 140, 40);
		return bar.gameObject;
	}

	static Transform AvatarPrefab()
	{
		GuiAvatarTop a = Add<GuiAvatarTop>(Arena.Assets, "AvatarTop");
		a.iconGuiTexture = Pic(a.transform, "Icon", 33, 33);
		a.progressCoverGuiTexture = Pic(a.transform, "Cover", 31, 3);
		a.backgroundGuiTexture = Pic(a.transform, "Background", 35, 40);
		a.selectedTexture = Pic(a.transform, "Selected", 35, 40);
		a.deadTexture = Pic(a.transform, "Dead", 33, 33);
		a.spectateTexture = Pic(a.transform, "Spectate", 35, 40);
		a.confirmedKillTexture = Pic(a.transform, "ConfirmedKill", 33, 33);
		a.targetHitTexture = Pic(a.transform, "TargetHit", 33, 33);
		a.damageGoodText = Add<GUIText>(a.transform, "Damage");
		a.damageGoodShadowText = Add<GUIText>(a.transform, "DamageShadow");
		return a.transform;
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}

	// Joins with the HUD built, takes SWAT in the team window; a remote takes Militia and the round starts, both spawned.
	static NetworkPlayer Play(string room, out Arena.Remote remote, out NetworkPlayer enemy)
	{
		Globals.nickname = "Local";
		Arena.Load(room);
		Build();
		NetworkPlayer local = Arena.Joined();
		if (!GuiPauseWindow.IsVisible()) Press(KeyCode.Escape);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("SWAT - Blue [0]"), 1));
		Engine.Click("SWAT - Blue [0]");
		Assert.True(Arena.RunUntil(() => local.physicalPlayer != null, 2));
		remote = new Arena.Remote();
		remote.SendPlayerInfo("Remote", -1);
		remote.SendJoinTeam(1);
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 10));
		enemy = PhotonHelper.GetPlayer(remote.Id);
		Arena.RunUntil(() => false, 0.5f);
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
		Assert.Equal("100", stamina.messageGuiText.text);
		Assert.Equal("100", health.messageGuiText.text);
		WeaponModel weapon = local.GetWeaponManager().GetCurrentWeapon();
		string mag = weapon.GetMagazineAmmoRemaining() + " | " + weapon.GetReserveAmmoRemaining();
		Assert.Contains(mag, Engine.Drawn);
		Assert.NotEqual(Color.red, ammo.backgroundGuiTexture.color);

		// Crouched: the crouch icon; the knife: no count; grenades: the count alone.
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Crouching, true);
		Assert.Same(crouching, stamina.iconGuiTexture.texture);
		Assert.Equal(16f, stamina.iconGuiTexture.pixelInset.y);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Crouching, false);
		Assert.Same(standing, stamina.iconGuiTexture.texture);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Slot_1, true);
		Arena.RunUntil(() => false, 0.5f);
		Assert.Equal("-- | --", ammo.messageGuiText.text);
		// A warning while all the ammo left fits one magazine: the knife has none.
		Assert.Equal(Color.red, ammo.backgroundGuiTexture.color);
		Assert.Equal(Color.red, ammo.messageGuiText.material.color);
		new EventPurchaseWeapon(local.playerId, (int)PlayerConstants.eWeaponSlot.PROJECTILE, WeaponModel.WeaponType.Nade, 0);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Slot_4, true);
		Arena.RunUntil(() => false, 0.5f);
		WeaponModel nade = local.GetWeaponManager().GetCurrentWeapon();
		Assert.Equal(nade.GetMagazineAmmoRemaining().ToString(), ammo.messageGuiText.text);
		Assert.Equal(Color.white, ammo.backgroundGuiTexture.color);

		// The ShowHud option hides the bars and shows them again.
		GuiGameplayOptionsTabController options = (GuiGameplayOptionsTabController)Object.FindObjectOfType(typeof(GuiGameplayOptionsTabController));
		options.SetShowHud(false);
		Engine.Step();
		Assert.DoesNotContain("100", Engine.Drawn);
		options.SetShowHud(true);
		Engine.Step();
		Assert.Contains("100", Engine.Drawn);
		remote.Leave();
	}
}
