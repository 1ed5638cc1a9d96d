/*
 * End-to-end xUnit tests of combat run the game in a simulated arena. Each test spawns the local
 * player on SWAT. Many then add a scripted remote on Militia and wait for the round to go live.
 * The tests feed key presses, mouse input and events, then check positions, health, ammo, cameras
 * and the numbered messages the remote receives. Spawn has to run before Fight, because Fight
 * reads the local body. Every test that creates a remote calls Leave on it.
 */
using UnityEngine;
using Xunit;
using Hashtable = System.Collections.Hashtable;

public class CombatTests
{
	// Joins the local player to SWAT through the team window and spawns it.
	static NetworkPlayer Spawn(string name)
	{
		// Arena.Join returns the player before it has a body, and the body only appears once the
		// team join is handled. That is why the next steps wait for physicalPlayer.
		NetworkPlayer local = Arena.Join(name);
		Arena.JoinTeam(0);
		// The spawn may take up to 2 s. The extra second of engine time afterwards comes before
		// any test moves, aims or fires.
		Assert.True(Arena.RunUntil(() => local.physicalPlayer != null, 2));
		Engine.Run(1f);
		return local;
	}

	// A remote joins Militia, the round starts and goes live; the remote's body stands 3 m ahead of the local one.
	static Arena.Remote Fight(NetworkPlayer local, out NetworkPlayer enemy)
	{
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Remote", -1);
		remote.SendJoinTeam(1);
		// The assert fails if the round has not reached InProgress within 10 s of the remote
		// joining Militia.
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 10));
		enemy = PhotonHelper.GetPlayer(remote.Id);
		// The enemy must already have a body at this point, because the lines below move it.
		Assert.True(enemy.physicalPlayer != null);
		// The local body goes to the origin first, and 0.7 s runs before the enemy is placed. The
		// enemy, placed last, stands exactly 3 m along the local player's level facing.
		local.physicalPlayer.position = Vector3.zero;
		Arena.Run(0.7f);
		enemy.physicalPlayer.position = Ahead(local, 3);
		return remote;
	}

	// A point on the ground this far ahead of the local player's body.
	static Vector3 Ahead(NetworkPlayer local, float distance)
	{
		// y is dropped before normalizing so the full distance lies on the horizontal plane.
		// Example: a forward of (0.6, 0.8, 0) flattens to (0.6, 0, 0) and normalizes to (1, 0, 0),
		// so distance 3 gives a point 3 m away at the body's own height.
		Vector3 forward = local.physicalPlayer.forward;
		forward.y = 0;
		return local.physicalPlayer.position + forward.normalized * distance;
	}

	/// <summary>
	/// Returns the first T on the body or its children. Unity skips inactive objects here, so this
	/// returns null when the part is missing or disabled.
	/// </summary>
	static T Part<T>(NetworkPlayer player) where T : Component
	{
		return player.physicalPlayer.GetComponentInChildren<T>();
	}

	[Fact]
	public void Movement()
	{
		NetworkPlayer local = Spawn("combat-move");
		// This remote joins no team. It only collects the local player's broadcasts so the
		// position can be checked later.
		Arena.Remote remote = new Arena.Remote();
		PlayerController controller = Part<PlayerController>(local);
		Vector3 start = local.physicalPlayer.position;
		// Holding W for 1 s must cover more than 1 m, and plain walking must leave stamina at
		// exactly 100.
		Input.SetKey(KeyCode.W, true);
		Engine.Run(1f);
		Assert.True(Vector3.Distance(start, local.physicalPlayer.position) > 1f, "walked " + local.physicalPlayer.position);
		Assert.Equal(100f, controller.playerCurrentStamina);
		// Shift on top of the held W sprints for 1 s, which must drain stamina into the 70 to 80
		// band.
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(1f);
		Input.SetKey(KeyCode.LeftShift, false);
		Input.SetKey(KeyCode.W, false);
		Assert.InRange(controller.playerCurrentStamina, 70f, 80f);
		Arena.Run(0.6f);
		// After 0.6 s of arena time, the newest 103 message must carry the body's current x, y and
		// z in entries 0, 1 and 2.
		Hashtable moved = Last(remote, 103);
		remote.Leave();
		Assert.Equal(local.physicalPlayer.position, new Vector3((float)moved[(byte)0], (float)moved[(byte)1], (float)moved[(byte)2]));
		// With double jump on, a jump made while falling leaves the double jump for a second press.
		Part<NormalCharacterMotor>(local).doubleJumpEnabled = true;
		Engine.Run(0.2f);
		// The 3 m lift puts the body in the air, and the first Space press comes 0.1 s into the
		// fall.
		local.physicalPlayer.position += Vector3.up * 3;
		Engine.Run(0.1f);
		Scene.Press(KeyCode.Space);
		Engine.Run(0.3f);
		// The height is sampled 0.3 s after the first press. The second press must then add more
		// than 1 m within 0.2 s.
		float first = local.physicalPlayer.position.y;
		Scene.Press(KeyCode.Space);
		Engine.Run(0.2f);
		Assert.True(local.physicalPlayer.position.y - first > 1f, "rose " + (local.physicalPlayer.position.y - first));
	}

	// Points the local player's weapon target at a point and fires one shot.
	static void Shoot(NetworkPlayer local, Vector3 at)
	{
		// Turning the WeaponTarget transform is what aims the shot. The shot itself is the same
		// left-mouse press a player makes.
		Part<WeaponTarget>(local).transform.LookAt(at);
		Scene.Press(KeyCode.Mouse0);
	}

	static Hashtable Last(Arena.Remote remote, byte code)
	{
		// Runs the arena 0.1 s first, so messages produced during the caller's last step have
		// arrived. Returns null, not an exception, when nothing with that code came.
		Arena.Run(0.1f);
		System.Collections.Generic.List<Hashtable> got = remote.Got(code);
		return got.Count > 0 ? got[got.Count - 1] : null;
	}

	[Fact]
	public void Shooting_and_damage()
	{
		NetworkPlayer local = Spawn("combat-shoot");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		// The aim points are 1.7 m above the enemy's position for the head and 1 m for the body.
		Shoot(local, enemy.physicalPlayer.position + Vector3.up * 1.7f);
		Hashtable head = Last(remote, 107);
		Shoot(local, enemy.physicalPlayer.position + Vector3.up);
		Hashtable body = Last(remote, 107);
		remote.Leave();
		// Entry 0 holds the amount, entry 1 the remote's own id and entry 2 the damage type as a
		// byte. The head shot must deal 60 and the body shot 22. The body check skips entry 1.
		Assert.Equal(new object[] { 60, remote.Id, (byte)EventPlayerDamage.DamageTypes.Head }, new object[] { head[(byte)0], head[(byte)1], head[(byte)2] });
		Assert.Equal(new object[] { 22, (byte)EventPlayerDamage.DamageTypes.Body }, new object[] { body[(byte)0], body[(byte)2] });
		// The two hits total 82, so 18 remains only if the enemy started at 100. At that level the
		// big pain clip must be loaded and the HeartBeat child must be playing.
		Assert.Equal(18f, Part<Health>(enemy).GetHealth());
		Assert.Same(Part<Health>(enemy).painBig, Part<Health>(enemy).audio.clip);
		Assert.True(enemy.physicalPlayer.Find("HeartBeat").audio.isPlaying);
		// Two shots from the starting MP5 magazine leave 28.
		Assert.Equal(28, local.GetWeaponManager().GetCurrentWeapon().GetMagazineAmmoRemaining());
	}

	static WeaponModel Current(NetworkPlayer local)
	{
		return local.GetWeaponManager().GetCurrentWeapon();
	}

	// Puts a weapon in a slot as the shop's purchase does, then switches to it with its slot key.
	static void Take(NetworkPlayer local, int slot, WeaponModel.WeaponType type, KeyCode key)
	{
		// The slot is overwritten only when it holds another type, so a weapon already in place
		// keeps its ammo.
		if (local.GetWeaponManager().GetSlot(slot).weaponType != type) new EventPurchaseWeapon(local.playerId, slot, type, 0);
		Scene.Press(key);
		// Both the model and the BaseWeapon found on the body must report the type within 3 s. On
		// failure the message shows the type actually held. One more second then passes before the
		// caller acts.
		Assert.True(Arena.RunUntil(() => Current(local).weaponType == type && Part<BaseWeapon>(local) != null && Part<BaseWeapon>(local).weaponType == type, 3), "holds " + Current(local).weaponType);
		Engine.Run(1f);
	}

	[Fact]
	public void Weapons_and_loadout()
	{
		NetworkPlayer local = Spawn("combat-loadout");
		Assert.Equal(WeaponModel.WeaponType.MP5, Current(local).weaponType);
		Assert.Equal(WeaponModel.WeaponType.Melee, local.GetWeaponManager().GetSlot(1).weaponType);
		Take(local, 2, WeaponModel.WeaponType.M9A1, KeyCode.Alpha2);
		Assert.Equal(WeaponModel.WeaponType.M9A1, Current(local).weaponType);
		// Right after the switch the M9A1 holds 15 rounds, and the MP5 object under Weapons is
		// deactivated.
		Assert.Equal(15, Current(local).GetMagazineAmmoRemaining());
		Assert.False(local.physicalPlayer.Find("Look/WeaponTarget/Weapons/MP5").gameObject.activeSelf);
		Arena.Remote newcomer = new Arena.Remote();
		newcomer.SendPlayerInfo("Newcomer", -1);
		// A player joining mid-game must receive at least two 117 messages within 3 s.
		Assert.True(Arena.RunUntil(() => newcomer.Got(117).Count >= 2, 3));
		newcomer.Leave();
		// A remote switches to its pistol and back to its rifle within the rifle's putaway time: the rifle stays drawn.
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		// The remote sends key-down Slot_2 then Slot_3 actions as 102 messages, 0.1 s apart. One
		// second later its MP5 object must still be active.
		foreach (EventPlayerAction.ActionTypes slot in new[] { EventPlayerAction.ActionTypes.Slot_2, EventPlayerAction.ActionTypes.Slot_3 })
		{
			EventPlayerAction press = Arena.Remote.Make<EventPlayerAction>();
			press.actionId = slot;
			press.isKeyDown = true;
			remote.Send(102, press);
			Arena.Run(0.1f);
		}
		Arena.Run(1f);
		remote.Leave();
		Assert.True(enemy.physicalPlayer.Find("Look/WeaponTarget/Weapons/MP5").gameObject.activeSelf);
	}

	[Fact]
	public void Reload_refills_from_reserve()
	{
		NetworkPlayer local = Spawn("combat-reload");
		// The aim is straight up at (0, 50, 0), and 0.2 s passes between presses so each press
		// fires its own round.
		Part<WeaponTarget>(local).transform.LookAt(Vector3.up * 50);
		for (int i = 0; i < 3; i++) { Scene.Press(KeyCode.Mouse0); Engine.Run(0.2f); }
		Assert.Equal(27, Current(local).GetMagazineAmmoRemaining());
		// Reloading must begin on the R press itself, with no engine time in between.
		Scene.Press(KeyCode.R);
		Assert.True(Current(local).isReloading);
		Engine.Run(2.5f);
		// 30 − 27 = 3 rounds move into the magazine within 2.5 s. A reserve of 117 therefore means
		// it held 120 before the reload.
		Assert.Equal(new[] { 30, 117 }, new[] { Current(local).GetMagazineAmmoRemaining(), Current(local).GetReserveAmmoRemaining() });
		Assert.False(Current(local).isReloading);
	}

	[Fact]
	public void Shotgun_pellets()
	{
		NetworkPlayer local = Spawn("combat-shotgun");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		// The shotgun is taken first, and only then is the enemy moved in to 1.5 m.
		Take(local, 3, WeaponModel.WeaponType.Shotgun, KeyCode.Alpha3);
		enemy.physicalPlayer.position = Ahead(local, 1.5f);
		Shoot(local, enemy.physicalPlayer.position + Vector3.up);
		// Only the 0.1 s run matters here. The full message list is read below.
		Last(remote, 107);
		remote.Leave();
		// One trigger press must yield 8 messages of code 107, and the shotgun magazine drops by
		// one to 7.
		Assert.Equal(8, remote.Got(107).Count);
		Assert.Equal(7, Current(local).GetMagazineAmmoRemaining());
	}

	[Fact]
	public void Melee_in_range_and_out()
	{
		NetworkPlayer local = Spawn("combat-melee");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		Take(local, 1, WeaponModel.WeaponType.Melee, KeyCode.Alpha1);
		// From 3 m the swing at head height must produce no 107 message, even after an extra
		// second. At 1.5 m the same swing must deal 55 as Melee.
		Shoot(local, enemy.physicalPlayer.position + Vector3.up * 1.6f);
		Engine.Run(1f);
		Assert.Null(Last(remote, 107));
		enemy.physicalPlayer.position = Ahead(local, 1.5f);
		Shoot(local, enemy.physicalPlayer.position + Vector3.up * 1.6f);
		Hashtable hit = Last(remote, 107);
		remote.Leave();
		Assert.Equal(new object[] { 55, (byte)EventPlayerDamage.DamageTypes.Melee }, new object[] { hit[(byte)0], hit[(byte)2] });
	}

	[Fact]
	public void Melee_spares_the_same_team()
	{
		NetworkPlayer local = Spawn("combat-melee-team");
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Mate", -1);
		remote.SendJoinTeam(0);
		NetworkPlayer mate = null;
		// The lambda assigns mate on every poll, so once it passes, mate holds the teammate with
		// its body.
		Assert.True(Arena.RunUntil(() => (mate = PhotonHelper.GetPlayer(remote.Id)) != null && mate.physicalPlayer != null, 3));
		Take(local, 1, WeaponModel.WeaponType.Melee, KeyCode.Alpha1);
		// This uses the raw forward rather than Ahead, so any vertical part of the facing is kept
		// in the 1.5 m offset.
		mate.physicalPlayer.position = local.physicalPlayer.position + local.physicalPlayer.forward * 1.5f;
		Shoot(local, mate.physicalPlayer.position + Vector3.up * 1.6f);
		// No 107 message may reach the teammate after the swing.
		Assert.Null(Last(remote, 107));
		remote.Leave();
	}

	[Fact]
	public void Grenade_damages_players_in_its_radius()
	{
		NetworkPlayer local = Spawn("combat-nade");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		Take(local, 4, WeaponModel.WeaponType.Nade, KeyCode.Alpha4);
		// With the grenade selected, the same aim and press throws it toward a point 1 m ahead.
		Shoot(local, Ahead(local, 1));
		// A 120 message must arrive within 1 s. Only then is the physics grenade looked up by its
		// clone name.
		Assert.True(Arena.RunUntil(() => remote.Got(120).Count > 0, 1));
		Transform nade = GameObject.Find("PhysicsNade(Clone)").transform;
		// The blast gets up to 4 s. The extra 0.2 s must bring no second 107 message, since
		// Assert.Single needs exactly one.
		Assert.True(Arena.RunUntil(() => remote.Got(107).Count > 0, 4));
		Engine.Run(0.2f);
		Hashtable hit = Assert.Single(remote.Got(107));
		remote.Leave();
		// The distance is measured from where the grenade came to rest to the enemy's body.
		float distance = Vector3.Distance(nade.position, enemy.physicalPlayer.position);
		Assert.Equal((byte)EventPlayerDamage.DamageTypes.Nade, hit[(byte)2]);
		// Damage falls off linearly to zero at 6 m and is truncated to an int. At 3 m it is
		// (int)(100 × 3 / 6) = 50, at 4.5 m it is 25, and at 5.9 m (int)1.67 = 1.
		Assert.Equal((int)(100 * (6 - distance) / 6), hit[(byte)0]);
	}

	[Fact]
	public void Death_then_death_camera_and_spectating()
	{
		NetworkPlayer local = Spawn("combat-death");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		// The remote deals 100 head damage to the local player. At least one 104 message must then
		// come back within 2 s.
		remote.SendDamage(local.playerId, 100, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.MP5);
		Assert.True(Arena.RunUntil(() => remote.Got(104).Count > 0, 2));
		Transform death = Arena.Entities.Find("DeathCamera"), spectator = Arena.Entities.Find("SpectatorCamera");
		Assert.Equal(0f, Part<Health>(local).GetHealth());
		Assert.False(local.IsAlive);
		// Once dead, the death camera is on, the first-person camera is off, and the hit camera
		// shows both vignette and grayscale.
		Assert.True(death.gameObject.activeSelf);
		Assert.False(Arena.Entities.Find("FirstPersonCamera").gameObject.activeSelf);
		CameraBulletHit hits = Arena.Entities.Find("FirstPersonCamera/Camera").GetComponent<CameraBulletHit>();
		Assert.True(hits.vignettingEffect.enabled && hits.grayscaleEffect.enabled);
		// The death camera must end 3 to 5 m from the enemy's body.
		Assert.InRange(Vector3.Distance(death.position, enemy.physicalPlayer.position), 3f, 5f);
		Engine.Run(0.1f);
		// A click 0.1 s after death swaps to the spectator camera. Its FollowTransform must track
		// the enemy's CameraPositions/Spectator point.
		Scene.Press(KeyCode.Mouse0);
		remote.Leave();
		Assert.False(death.gameObject.activeSelf);
		Assert.True(spectator.gameObject.activeSelf);
		Assert.Same(enemy.physicalPlayer.Find("CameraPositions/Spectator"), spectator.GetComponent<FollowTransform>().target);
	}

	[Fact]
	public void Camera_views()
	{
		NetworkPlayer local = Spawn("combat-views");
		GameObject first = Arena.Entities.Find("FirstPersonCamera").gameObject, third = Arena.Entities.Find("ThirdPersonCamera").gameObject;
		Assert.True(first.activeSelf && !third.activeSelf);
		// In first person the camera sits exactly at the body's FirstPerson point.
		Assert.Equal(local.physicalPlayer.Find("CameraPositions/FirstPerson").position, first.transform.position);
		// The view change made through the options tab controller must take effect within one
		// engine step.
		Arena.Entities.GetComponentInChildren<GuiGameplayOptionsTabController>().SetCameraView(ThirdPersonCamera.PreferenceName);
		Engine.Step();
		Assert.True(!first.activeSelf && third.activeSelf);
		Assert.Equal(local.physicalPlayer.Find("CameraPivot/CurrentCameraPosition/CameraTarget").position, third.transform.position);
		Transform aim = Part<WeaponTarget>(local).transform;
		// Mouse Y is held at 3 for a single step, then zeroed. After 0.2 s the local x angle reads
		// 352.5, which is how Unity's 0 to 360 range reports a pitch of −7.5 degrees.
		Input.SetAxis("Mouse Y", 3f);
		Engine.Step();
		Input.SetAxis("Mouse Y", 0f);
		Engine.Run(0.2f);
		Assert.Equal(352.5f, aim.localEulerAngles.x, 2);
		// A shot in third person aims through the view camera and stays in the arena; at the ammo supply its prompt shows.
		Scene.Press(KeyCode.Mouse0);
		local.physicalPlayer.position = new Vector3(0, 1, 29);
		Arena.Run(0.2f);
		Assert.NotNull(GameObject.Find("__RequiredGameElements"));
		Assert.Contains("Hold 'E' to Restock Ammo", Engine.Drawn);
		// A wall straight behind the pivot pulls the third-person lens in front of it.
		Transform pivot = local.physicalPlayer.Find("CameraPivot"), lens = third.GetComponent<ThirdPersonCamera>().cameraGO.transform;
		// The adjuster is added to the lens at runtime and given the pivot as the point it must
		// keep in view.
		lens.gameObject.AddComponent<CameraBlockedAdjust>().blockFocusTarget = pivot;
		BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
		wall.size = new Vector3(0.4f, 3, 0.2f);
		// A thin box is placed 1.5 m behind the pivot along the lens's view axis. After 0.1 s the
		// lens must sit between 1 and 1.5 m from the pivot.
		wall.transform.position = pivot.position - lens.forward * 1.5f;
		Engine.Run(0.1f);
		Assert.InRange(Vector3.Distance(pivot.position, lens.position), 1f, 1.5f);
	}

	[Fact]
	public void Spread_widens_on_sprint_and_jump_and_narrows_with_time()
	{
		NetworkPlayer local = Spawn("combat-spread");
		WeaponModel rifle = Current(local);
		// Standing still, the combined value is 20. Half a second of sprinting raises it to 70.
		Assert.Equal(20f, rifle.GetCombinedAccuracy(false));
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(0.5f);
		Assert.Equal(70f, rifle.GetCombinedAccuracy(false));
		Input.SetKey(KeyCode.LeftShift, false);
		// 0.25 s after the sprint stops the value is near 50, partway back from 70. A further
		// second returns it to 20.
		Engine.Run(0.25f);
		Assert.InRange(rifle.GetCombinedAccuracy(false), 48f, 52f);
		Engine.Run(1f);
		Assert.Equal(20f, rifle.GetCombinedAccuracy(false));
		// A jump must raise the value to 66 to 70 at once, with no engine time after the press.
		Scene.Press(KeyCode.Space);
		Assert.InRange(rifle.GetCombinedAccuracy(false), 66f, 70f);
	}

	[Fact]
	public void Fall_damage_above_the_safe_speed()
	{
		NetworkPlayer local = Spawn("combat-fall");
		// The returned list fills with each EventPlayerDamage raised from this point on.
		System.Collections.Generic.List<EventPlayerDamage> hurt = Scene.Heard<EventPlayerDamage>();
		// A 10 m drop must raise no damage. A further 30 m drop must raise exactly one Fall event
		// of 10 to 13, with the local player as both victim and attacker.
		local.physicalPlayer.position += Vector3.up * 10;
		Engine.Run(2f);
		Assert.Empty(hurt);
		local.physicalPlayer.position += Vector3.up * 30;
		Engine.Run(3f);
		EventPlayerDamage fall = Assert.Single(hurt);
		Assert.Equal(new object[] { EventPlayerDamage.DamageTypes.Fall, local.playerId, local.playerId }, new object[] { fall.damageType, fall.victimId, fall.attackerId });
		Assert.InRange(fall.damage, 10, 13);
	}

	[Fact]
	public void Input_is_blocked_while_the_pause_window_is_open()
	{
		NetworkPlayer local = Spawn("combat-paused");
		Scene.Press(KeyCode.Escape);
		// With the pause window open, holding W for 0.5 s must leave the position exactly
		// unchanged.
		Assert.True(GuiPauseWindow.IsVisible());
		Vector3 start = local.physicalPlayer.position;
		Input.SetKey(KeyCode.W, true);
		Engine.Run(0.5f);
		Input.SetKey(KeyCode.W, false);
		Assert.Equal(start, local.physicalPlayer.position);
	}

	[Fact]
	public void Remote_player_smoothed_then_teleported()
	{
		NetworkPlayer local = Spawn("combat-remote-moves");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		// Make builds the event object, and the remote sends it as a 103 message.
		EventPlayerMoved moved = Arena.Remote.Make<EventPlayerMoved>();
		Vector3 start = enemy.physicalPlayer.position;
		moved.position = start + Vector3.forward * 2;
		remote.Send(103, moved);
		// A 2 m step is smoothed. After 0.1 s the body is partway, 0.1 to 1.9 m along, and by 1.6
		// s it is within 0.1 m of the target.
		Arena.Run(0.1f);
		float z = enemy.physicalPlayer.position.z;
		Assert.InRange(z, start.z + 0.1f, start.z + 1.9f);
		Arena.Run(1.5f);
		Assert.InRange(enemy.physicalPlayer.position.z, start.z + 1.9f, start.z + 2.1f);
		moved.position = start + Vector3.forward * 30;
		// A 30 m jump is not smoothed. After 0.1 s the z position must match the target to 3
		// decimal digits.
		remote.Send(103, moved);
		Arena.Run(0.1f);
		remote.Leave();
		Assert.Equal(moved.position.z, enemy.physicalPlayer.position.z, 3);
	}

	[Fact]
	public void Magazine_over_300_returns_to_the_menu()
	{
		NetworkPlayer local = Spawn("combat-cheat");
		// 999 rounds are set in the magazine. One press and one step later, a GuiPanels object
		// must exist.
		Current(local).SetMagazineAmmoRemaining(999);
		Scene.Press(KeyCode.Mouse0);
		Engine.Step();
		Assert.NotNull(GameObject.Find("GuiPanels"));
	}
}
