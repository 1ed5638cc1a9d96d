using System.Collections;
using UnityEngine;
using Xunit;
using Hashtable = System.Collections.Hashtable;

public class CombatTests
{
	// Joins the local player to SWAT through the team window and spawns it.
	static NetworkPlayer Spawn(string name)
	{
		NetworkPlayer local = Arena.Join(name);
		if (!GuiPauseWindow.IsVisible()) Press(KeyCode.Escape);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("SWAT - Blue [0]"), 1));
		Engine.Click("SWAT - Blue [0]");
		Assert.True(Arena.RunUntil(() => local.physicalPlayer != null, 2));
		Engine.Run(0.5f);
		return local;
	}

	// A remote joins Militia, the round starts and goes live; the remote's body stands 3 m ahead (+x) of the local one.
	static Arena.Remote Fight(NetworkPlayer local, out NetworkPlayer enemy)
	{
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Remote", -1);
		remote.SendJoinTeam(1);
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 10));
		enemy = PhotonHelper.GetPlayer(remote.Id);
		Assert.True(enemy.physicalPlayer != null);
		local.physicalPlayer.position = new Vector3(0, 0, 0);
		local.physicalPlayer.rotation = Quaternion.LookRotation(Vector3.right);
		enemy.physicalPlayer.position = new Vector3(3, 0, 0);
		Arena.RunUntil(() => false, 0.7f);
		return remote;
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}

	static T Part<T>(NetworkPlayer player) where T : Component
	{
		return player.physicalPlayer.GetComponentInChildren<T>();
	}

	[Fact]
	public void Movement()
	{
		NetworkPlayer local = Spawn("combat-move");
		PlayerController controller = Part<PlayerController>(local);
		Vector3 start = local.physicalPlayer.position;
		Input.SetKey(KeyCode.W, true);
		Engine.Run(1f);
		Assert.True(Vector3.Distance(start, local.physicalPlayer.position) > 1f, "walked " + local.physicalPlayer.position);
		Assert.Equal(100f, controller.playerCurrentStamina);
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(1f);
		Input.SetKey(KeyCode.LeftShift, false);
		Input.SetKey(KeyCode.W, false);
		Assert.InRange(controller.playerCurrentStamina, 70f, 80f);
	}

	// Points the local player's weapon target at a point and fires one shot.
	static void Shoot(NetworkPlayer local, Vector3 at)
	{
		Part<WeaponTarget>(local).transform.LookAt(at);
		Press(KeyCode.Mouse0);
	}

	static Hashtable Last(Arena.Remote remote, byte code)
	{
		Arena.RunUntil(() => false, 0.1f);
		System.Collections.Generic.List<Hashtable> got = remote.Got(code);
		return got.Count > 0 ? got[got.Count - 1] : null;
	}

	[Fact]
	public void Shooting_and_damage()
	{
		NetworkPlayer local = Spawn("combat-shoot");
		NetworkPlayer enemy;
		Arena.Remote remote = Fight(local, out enemy);
		Shoot(local, enemy.physicalPlayer.position + Vector3.up * 1.7f);
		Hashtable head = Last(remote, 107);
		Shoot(local, enemy.physicalPlayer.position + Vector3.up);
		Hashtable body = Last(remote, 107);
		remote.Leave();
		Assert.Equal(new object[] { 60, remote.Id, (byte)EventPlayerDamage.DamageTypes.Head }, new object[] { head[(byte)0], head[(byte)1], head[(byte)2] });
		Assert.Equal(new object[] { 22, (byte)EventPlayerDamage.DamageTypes.Body }, new object[] { body[(byte)0], body[(byte)2] });
		Assert.Equal(18f, Part<Health>(enemy).GetHealth());
		Assert.Equal(28, local.GetWeaponManager().GetCurrentWeapon().GetMagazineAmmoRemaining());
	}
}
