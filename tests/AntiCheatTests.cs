/*
 * Checks the game's idle and cheat watchdogs by building a bare world, raising game events and
 * running engine frames, then seeing whether the game went back to the menu with the kick message.
 * Local resets the scene, the event managers, the error text and the player registry, and it must
 * run first, because Watchdog and the AFK object are put into the scene it creates. Events are
 * raised just by constructing them, and time passes only through Engine.Run, Engine.Step and
 * Scene.RunUntil, so every limit is reached in game seconds. Dispose clears the event managers
 * again so listeners from one test don't hear the next.
 */
using System;
using UnityEngine;
using Xunit;

public class AntiCheatTests : IDisposable
{
	/// <summary>
	/// The exact text left in GuiError.errorMessage on a kick; Kicked compares against it verbatim.
	/// </summary>
	const string Kick = "An error occured while playing the game";

	// The watchdogs' listeners go with the test's world, so other tests' events don't reach them.
	public void Dispose() { EventManagerFactory.Reset(); }

	// A fresh world with the local player (id 1) alive on team 0, joined as NetworkPlayerBuilder does (without weapons).
	static NetworkPlayer Local()
	{
		// The statics below outlive a scene, so each is reset here so that one test's player,
		// error text or listeners can't leak into the next.
		Scene.Fresh();
		EventManagerFactory.Reset();
		GuiError.errorMessage = string.Empty;
		PhotonHelper.ClearPlayers();
		PhotonHelper.LocalPlayer = null;
		// Id 1 is the local player in every test; events that name id 2 stand for someone else.
		PhotonHelper.LocalPlayerId = 1;
		NetworkPlayer p = new NetworkPlayer();
		p.Init(1);
		PhotonHelper.AddPlayer(p);
		p.teamId = 0;
		p.IsAlive = true;
		return p;
	}

	// The scene's watchdog: DoorManager detects, SpeedCheck reacts.
	static void Watchdog()
	{
		GameObject go = Scene.Inactive("Door");
		go.AddComponent<SpeedCheck>();
		go.AddComponent<DoorManager>();
		go.SetActive(true);
		// One frame runs the newly activated components before any event is raised.
		Engine.Step();
	}

	/// <summary>
	/// The menu counts as shown once an object named GuiPanels exists.
	/// </summary>
	static bool InMenu() { return GameObject.Find("GuiPanels") != null; }

	static bool Kicked()
	{
		// A tenth of a second of frames lets a kick that was already triggered load the menu
		// before the check.
		Engine.Run(0.1f);
		return InMenu() && GuiError.errorMessage == Kick;
	}

	/// <summary>
	/// Idles 20 s, applies one kind of activity for a frame, then idles a given time more; with 25
	/// s, a counter that started over stays under the 40 s return, while one that didn't reaches 45
	/// s and returns.
	/// </summary>
	static bool AfkKicked(Action<NetworkPlayer> activity, float idle)
	{
		NetworkPlayer p = Local();
		new GameObject("Afk").AddComponent<AfkTimer>().guiSkin = GameLevels.Skin;
		Engine.Run(20);
		activity(p);
		Engine.Step();
		// The key is released so a key press lasts only that one frame and the idling after it
		// counts again.
		Input.SetKey(KeyCode.A, false);
		Engine.Run(idle);
		return InMenu();
	}

	[Fact]
	public void AfkTimer_warns_after_30s_idle_and_returns_to_the_menu_at_40s()
	{
		Local();
		new GameObject("Afk").AddComponent<AfkTimer>().guiSkin = GameLevels.Skin;
		// 29 s is just under the 30 s warning; two more seconds reach 31 s, and the countdown then
		// shows 40 − 31 = 9.
		Engine.Run(29);
		Assert.DoesNotContain(Engine.Drawn, t => t.StartsWith("AFK detected"));
		Engine.Run(2);
		Assert.Contains(Engine.Drawn, t => t.StartsWith("AFK detected. Returning to Main Menu in 9."));
		Assert.False(InMenu());
		// Ten more seconds reach 41 s, past the 40 s return.
		Engine.Run(10);
		Assert.True(InMenu());
	}

	[Fact]
	public void AfkTimer_counts_a_key_the_mouse_no_local_player_or_a_dead_player_on_a_team_as_activity()
	{
		Assert.False(AfkKicked(p => Input.SetKey(KeyCode.A, true), 25));
		Assert.False(AfkKicked(p => Input.mousePosition = new Vector3(5, 5, 0), 25));
		Assert.False(AfkKicked(p => PhotonHelper.LocalPlayer = null, 25));
		Assert.False(AfkKicked(p => p.IsAlive = false, 25));
		// A dead spectator without a team is idle like anyone.
		Assert.True(AfkKicked(p => { p.IsAlive = false; p.teamId = -1; }, 25));
	}

	[Fact]
	public void DoorManager_third_grenade_in_a_life_returns_to_the_menu_with_the_error()
	{
		Local();
		Watchdog();
		// Two grenades thrown by the local player pass; the third in the same life kicks.
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		Assert.False(Kicked());
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		Assert.True(Kicked());
	}

	[Fact]
	public void DoorManager_counts_only_own_grenades_and_starts_over_on_spawn_and_round_over()
	{
		Local();
		Watchdog();
		// Three grenades from player 2 must not count; after that, the local player's grenades
		// come in pairs split by a spawn and a round over, so no life reaches three.
		for (int i = 0; i < 3; i++) new EventSpawnPhysicsNade(2, Vector3.zero, Vector3.up, 3);
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		new LocalEventPlayerSpawned(1, Vector3.zero, 0);
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		EventManagerFactory.GetEventManager().Dispatch(new EventRoundOver(1, (byte)0));
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		new EventSpawnPhysicsNade(1, Vector3.zero, Vector3.up, 3);
		Assert.False(Kicked());
	}

	[Fact]
	public void DoorManager_more_than_100_damage_kicks_a_survivor_one_second_later_but_not_the_dead()
	{
		NetworkPlayer p = Local();
		Watchdog();
		// Only hits whose second argument is the local id 1 add up: 60 now and 60 later make 120,
		// above 100, while the 60 with the ids swapped is left out.
		new EventPlayerDamage(60, 1, 2, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.None);
		new EventPlayerDamage(60, 2, 1, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.None);
		Engine.Run(2);
		Assert.False(InMenu());
		new EventPlayerDamage(60, 1, 2, EventPlayerDamage.DamageTypes.Body, WeaponModel.WeaponType.None);
		Engine.Run(0.5f);
		Assert.False(InMenu());
		// The kick comes between 0.5 s and 1.5 s after the third hit.
		Assert.True(Scene.RunUntil(InMenu, 1));
		Assert.Equal(Kick, GuiError.errorMessage);

		p = Local();
		Watchdog();
		new EventPlayerDamage(120, 1, 2, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.None);
		// A death right after the 120-damage hit leaves the player dead, so no kick follows.
		new EventDeath(1, 2, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.None);
		Assert.False(p.IsAlive);
		Engine.Run(2);
		Assert.False(InMenu());
	}

	[Fact]
	public void DoorManager_third_jump_without_grounding_kicks_and_landing_starts_the_count_over()
	{
		Local();
		Watchdog();
		GameObject feet = new GameObject("Feet");
		// The feet sit under a Body parent, learn the local id by message, then stand on the floor
		// trigger.
		feet.transform.parent = new GameObject("Body").transform;
		feet.AddComponent<GroundedCheck>();
		feet.BroadcastMessage("SetPlayerId", 1);
		Collider floor = new GameObject("Ground").AddComponent<BoxCollider>();
		feet.SendMessage("OnTriggerEnter", floor);
		// Each round leaves the floor, jumps twice and lands, and landing starts the count over,
		// so six jumps in all never kick.
		for (int i = 0; i < 3; i++)
		{
			Engine.Step();
			feet.SendMessage("OnTriggerExit", floor);
			new LocalEventJump(1);
			new LocalEventJump(1);
			feet.SendMessage("OnTriggerEnter", floor);
		}
		Assert.False(Kicked());
		// Three jumps in one spell in the air reach the limit.
		feet.SendMessage("OnTriggerExit", floor);
		new LocalEventJump(1);
		new LocalEventJump(1);
		new LocalEventJump(1);
		feet.SendMessage("OnTriggerEnter", floor);
		Assert.True(Kicked());
	}

	[Fact]
	public void SpeedCheck_kills_the_master_when_game_time_outruns_the_clock()
	{
		NetworkPlayer p = Local();
		p.hasSentInfo = true;
		Watchdog();
		Engine.Run(15);
		Assert.True(p.IsAlive);
		// Ten game seconds go by in far less wall-clock time.
		Engine.Run(6);
		Assert.False(p.IsAlive);
		Assert.False(InMenu());
	}

	[Fact]
	public void GuiTest_returns_to_the_menu_when_the_health_leaves_0_to_100()
	{
		NetworkPlayer p = Local();
		GameObject body = new GameObject("Body");
		Health health = body.AddComponent<Health>();
		p.physicalPlayer = body.transform;
		new GameObject("Fader").AddComponent<GuiTest>();
		Engine.Run(1);
		// One second in, the health is the starting 100, inside 0 to 100, so nothing happens.
		Assert.Equal(100f, health.GetHealth());
		Assert.False(InMenu());
		// A memory editor overwrites the stored field.
		typeof(Health).GetField("health", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(health, 2000000f);
		Engine.Step();
		Assert.True(health.GetHealth() < 0 || health.GetHealth() > 100);
		Assert.True(InMenu());
	}

	[Fact]
	public void UnityHelper_scrambles_values_in_memory_and_formats_countdowns()
	{
		// MemorySetter(5, 3, 6) stores 14, and MemoryGetter with the same two extra numbers gives
		// 5 back, so both calls must pass the same pair.
		int stored = UnityHelper.MemorySetter(5, 3, 6);
		Assert.Equal(14, stored);
		Assert.Equal(5, UnityHelper.MemoryGetter(stored, 3, 6));
		// For floats the stored value differs from the input and still round-trips exactly,
		// negatives included.
		float f = UnityHelper.MemorySetter(1.5f, 97, 7);
		Assert.NotEqual(1.5f, f);
		Assert.Equal(1.5f, UnityHelper.MemoryGetter(f, 97, 7));
		Assert.Equal(-12.25f, UnityHelper.MemoryGetter(UnityHelper.MemorySetter(-12.25f, 97, 7), 97, 7));
		// 75.3 s shows as 1:15 with the fraction dropped and 10 s as 0:10, while 7.25 s shows as
		// seconds with two decimals.
		Assert.Equal("1:15", UnityHelper.FormatCountdown(75.3f));
		Assert.Equal("0:10", UnityHelper.FormatCountdown(10f));
		Assert.Equal("7.25", UnityHelper.FormatCountdown(7.25f));
	}
}
