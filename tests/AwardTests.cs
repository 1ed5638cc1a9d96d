// Issue 10: end-of-round awards (RoundStatManager and the RoundStat* rules), sent by the master and shown as text.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AwardTests
{
	const EventPlayerDamage.DamageTypes Body = EventPlayerDamage.DamageTypes.Body;
	const WeaponModel.WeaponType M4A1 = WeaponModel.WeaponType.M4A1;

	// The local player (the master) in an arena with a round manager, on SWAT against remotes on Militia, the round live.
	static NetworkPlayer Round(string room, out Arena.Remote[] remotes, params string[] names)
	{
		Globals.nickname = "Local";
		NetworkPlayer local = Arena.Join(room);
		// The chat lines set the team colours the award lines use (GuiChatMessages.Start).
		if (Object.FindObjectOfType(typeof(GuiChatMessages)) == null) Arena.Entities.gameObject.AddComponent<GuiChatMessages>();
		remotes = new Arena.Remote[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			remotes[i] = new Arena.Remote();
			remotes[i].SendPlayerInfo(names[i], 1);
		}
		Arena.Remote[] all = remotes;
		Assert.True(Arena.RunUntil(() => all.All(r => PhotonHelper.GetPlayer(r.Id) != null), 2));
		new EventJoinTeam(local.playerId, 0);
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 8));
		return local;
	}

	static void Leave(Arena.Remote[] remotes)
	{
		foreach (Arena.Remote r in remotes) r.Leave();
	}

	// A remote reports its own death, as the victim's Health does.
	static void Dies(Arena.Remote victim, int attackerId, EventPlayerDamage.DamageTypes type, WeaponModel.WeaponType weapon)
	{
		EventDeath death = Arena.Remote.Make<EventDeath>();
		death.attackerId = attackerId;
		death.damageType = type;
		death.weaponType = weapon;
		victim.Send(104, death);
	}

	// A remote's own damage event (the attacker is the sender).
	static void Hits(Arena.Remote attacker, int victimId, int damage, EventPlayerDamage.DamageTypes type)
	{
		EventPlayerDamage hit = Arena.Remote.Make<EventPlayerDamage>();
		hit.damage = damage;
		hit.victimId = victimId;
		hit.damageType = type;
		hit.weaponType = WeaponModel.WeaponType.None;
		attacker.Send(107, hit);
	}

	// The awards a remote received: (player, award, value).
	static List<string> Sent(Arena.Remote remote)
	{
		return remote.Got(124).Select(h => h[(byte)0] + " " + (RoundStatEnum)(byte)h[(byte)1] + " " + h[(byte)2]).OrderBy(s => s).ToList();
	}

	[Fact]
	public void Awards()
	{
		Arena.Remote[] militia;
		NetworkPlayer local = Round("Awards", out militia, "Alpha", "Bravo", "Charlie");
		Arena.Remote alpha = militia[0], bravo = militia[1], charlie = militia[2];
		EventPlayerAction jump = Arena.Remote.Make<EventPlayerAction>();
		jump.actionId = EventPlayerAction.ActionTypes.Jump;
		jump.isKeyDown = true;
		for (int i = 0; i < 16; i++) alpha.Send(102, jump);

		// The local player shoots Alpha and Bravo dead in the first seconds; Charlie falls to death.
		new EventPlayerDamage(100, alpha.Id, local.playerId, Body, M4A1);
		Dies(alpha, local.playerId, Body, M4A1);
		new EventPlayerDamage(100, bravo.Id, local.playerId, Body, M4A1);
		Dies(bravo, local.playerId, Body, M4A1);
		Hits(charlie, charlie.Id, 100, EventPlayerDamage.DamageTypes.Fall);
		Dies(charlie, charlie.Id, EventPlayerDamage.DamageTypes.Fall, WeaponModel.WeaponType.None);

		// Militia is wiped out: the master ends the round and sends the awards.
		Assert.True(Arena.RunUntil(() => alpha.Got(124).Count == 6, 2));
		int me = local.playerId;
		Assert.Equal(new[] { me + " Assassin 2", me + " Damage 200", me + " FastKill 2", me + " Scrooge 2", alpha.Id + " Jumper 16", charlie.Id + " Kamikaze 0" }.OrderBy(s => s), Sent(alpha));
		Assert.Equal((byte)GameLogicTeam.Team.SWAT, alpha.Got(111)[0][(byte)0]);

		// Each shows as "name: text" on the client, rising as the next arrives, and fades out.
		Engine.Step();
		Engine.Step();
		List<string> drawn = Engine.Drawn;
		foreach (string line in new[] { "Assassin:", "got 2 kills without taking a hit", "Damage Dealer:", "dealt the most damage (200)", "Extremely Fast Killer:", "got 2 kills in the first 8 seconds",
			"Scrooge:", "got 2 kills without reloading", "Bunny Hopper:", "jumped 16 times", "Kamikaze:", "killed themselves", "Local", "Alpha", "Charlie" })
			Assert.Contains(line, drawn);
		GuiRoundStatMessage[] lines = (GuiRoundStatMessage[])Object.FindObjectsOfType(typeof(GuiRoundStatMessage));
		Assert.Equal(6, lines.Length);
		Arena.RunUntil(() => false, 1);
		Assert.Equal(new[] { 0f, 20f, 40f, 60f, 80f, 100f }, lines.Select(l => Field(l, "textOffset")).OrderBy(f => f).ToArray());
		Assert.True(Arena.RunUntil(() => !Engine.Drawn.Contains("Kamikaze:"), 16));
		Assert.Empty(Object.FindObjectsOfType(typeof(GuiRoundStatMessage)));
		Leave(militia);
	}

	static float Field(object o, string name)
	{
		return (float)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}
}
