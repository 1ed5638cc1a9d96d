// Issue 10: end-of-round awards (RoundStatManager and the RoundStat* rules), sent by the master and shown as text.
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
		remotes = new Arena.Remote[names.Length];
		for (int i = 0; i < names.Length; i++) remotes[i] = Arena.Remote.Player(names[i], 1);
		new EventJoinTeam(local.playerId, 0);
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 8));
		return local;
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
		alpha.SendDeath(local.playerId, Body, M4A1);
		new EventPlayerDamage(100, bravo.Id, local.playerId, Body, M4A1);
		bravo.SendDeath(local.playerId, Body, M4A1);
		charlie.SendDamage(charlie.Id, 100, EventPlayerDamage.DamageTypes.Fall);
		charlie.SendDeath(charlie.Id, EventPlayerDamage.DamageTypes.Fall, WeaponModel.WeaponType.None);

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
		Arena.Run(1);
		Assert.Equal(new[] { 0f, 20f, 40f, 60f, 80f, 100f }, lines.Select(l => Scene.Field<float>(l, "textOffset")).OrderBy(f => f).ToArray());
		Assert.True(Arena.RunUntil(() => !Engine.Drawn.Contains("Kamikaze:"), 16));
		Assert.Empty(Object.FindObjectsOfType(typeof(GuiRoundStatMessage)));
		Arena.Remote.LeaveAll();
	}

	// Plays the events, ends the round as the master does if they did not, and returns the awards sent, (player, award, value), with what the game logged meanwhile.
	static List<string> Over(NetworkPlayer local, out string log, System.Action play)
	{
		List<EventRoundStat> sent = Scene.Heard<EventRoundStat>();
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter writer = new System.IO.StringWriter();
		System.Console.SetOut(writer);
		try
		{
			play();
			if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress) new EventRoundOver(local.playerId, (byte)GameLogicTeam.Team.SWAT);
		}
		finally { System.Console.SetOut(console); }
		log = writer.ToString();
		return sent.Select(e => e.playerA + " " + e.roundStatEnum + " " + e.stat).OrderBy(x => x).ToList();
	}

	static void Jumps(int playerId, int times)
	{
		for (int i = 0; i < times; i++) new EventPlayerAction(playerId, EventPlayerAction.ActionTypes.Jump, true);
	}

	[Fact]
	public void Ties_thresholds_and_health_at_round_end()
	{
		Arena.Remote[] militia;
		NetworkPlayer local = Round("Ties", out militia, "Alpha", "Bravo");
		int me = local.playerId, alpha = militia[0].Id, bravo = militia[1].Id;
		string log;
		List<string> awards = Over(local, out log, delegate
		{
			// Alpha and Bravo tie on 15 jumps: no Jumper award.
			Jumps(alpha, 15);
			Jumps(bravo, 15);
			// 10 shots (the magazine drops from 30 to 20 after a baseline sync), 6 hits: 199 damage, short of the Damage award.
			new EventSyncAmmo(me, 30);
			new EventSyncAmmo(me, 20);
			foreach (int d in new[] { 40, 40, 20 }) new EventPlayerDamage(d, alpha, me, Body, M4A1);
			foreach (int d in new[] { 40, 40, 19 }) new EventPlayerDamage(d, bravo, me, Body, M4A1);
		});

		// Bravo, hit but alive on 1 health and without damage dealt, is Lucky and a Camper; Alpha on 0 is neither.
		Assert.Equal(new[] { me + " Accuracy 0.6", bravo + " Camper 0", bravo + " Lucky 1" }.OrderBy(x => x), awards);
		Assert.DoesNotContain("RoundStat", log);
		Engine.Step();
		Assert.Contains("had the best accuracy of the round (0.6 of shots hit)", Engine.Drawn);
		Arena.Remote.LeaveAll();
	}

	[Fact]
	public void Suicides_team_swaps_and_the_bunny_award()
	{
		Arena.Remote[] militia;
		NetworkPlayer local = Round("Bunny", out militia, "Alpha", "Bravo", "Charlie", "Delta", "Echo");
		int me = local.playerId, charlie = militia[2].Id, echo = militia[4].Id;
		string log;
		List<string> awards = Over(local, out log, delegate
		{
			// 15 jumps and 400 damage, without a kill.
			Jumps(me, 15);
			for (int i = 0; i < 4; i++) new EventPlayerDamage(100, militia[i].Id, me, Body, M4A1);
			// Charlie kills himself with his own grenade, Echo swaps teams (a death with no damage): neither is a kill.
			new EventDeath(charlie, charlie, EventPlayerDamage.DamageTypes.Nade, WeaponModel.WeaponType.Nade);
			new EventDeath(echo, echo, EventPlayerDamage.DamageTypes.SwappedTeams, WeaponModel.WeaponType.None);
		});
		Assert.Equal(new[] { charlie + " Kamikaze 0", me + " BunnyJumper 400", me + " Damage 0", me + " Damage 400", me + " Jumper 15" }.OrderBy(x => x), awards);
		Assert.DoesNotContain("RoundStat", log);
		Engine.Step();
		foreach (string line in new[] { "Bunny:", "Bunny Hopper:", "Unlucky:", "Damage Dealer:", "Kamikaze:" }) Assert.Contains(line, Engine.Drawn);

		// The next round: Mate (SWAT) hits Alpha and Bravo before the local player kills them; his own fall before Charlie kills him is no assist.
		// Delta and Echo leave, so no more awards are due than the seven the master sends.
		militia[3].Leave();
		militia[4].Leave();
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 20));
		int mate = Arena.Remote.Player("Mate", 0).Id, alpha = militia[0].Id, bravo = militia[1].Id;
		awards = Over(local, out log, delegate
		{
			new EventPlayerDamage(30, alpha, mate, Body, M4A1);
			new EventPlayerDamage(30, bravo, mate, Body, M4A1);
			new EventDeath(alpha, me, Body, M4A1);
			new EventPlayerDamage(10, mate, mate, EventPlayerDamage.DamageTypes.Fall, WeaponModel.WeaponType.None);
			new EventDeath(mate, charlie, Body, M4A1);
			new EventDeath(bravo, me, Body, M4A1);
		});
		Assert.Contains(mate + " Assist 2", awards);
		Arena.Remote.LeaveAll();
	}

	[Fact]
	public void Tie_breaker_needs_the_deciding_kill_in_the_last_ten_seconds_of_play()
	{
		Arena.Remote[] militia;
		NetworkPlayer local = Round("TieBreaker", out militia, "Alpha");
		int me = local.playerId, alpha = militia[0].Id;
		string log;
		// 106 s into play (111 s after the round start with its 5 s countdown): too early.
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetTimer() <= 14, 120));
		Assert.DoesNotContain(Over(local, out log, () => new EventDeath(alpha, me, Body, M4A1)), a => a.Contains("TieBreaker"));

		// The master starts the next round; 112 s into play the kill decides it.
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundStart, 10));
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress, 10));
		Assert.True(Arena.RunUntil(() => BaseRoundMode.GetTimer() <= 8, 120));
		Assert.Contains(me + " TieBreaker 0", Over(local, out log, () => new EventDeath(alpha, me, Body, M4A1)));
		Arena.Remote.LeaveAll();
	}

	[Fact]
	public void A_client_shows_what_the_master_sends_and_sends_nothing_itself()
	{
		Globals.nickname = "Local";
		Arena.Load("Client");
		Arena.Remote master = new Arena.Remote();
		NetworkPlayer local = Arena.Joined();
		master.SendPlayerInfo("Boss", 1);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(master.Id) != null, 2));
		Assert.False(PhotonHelper.IsMasterPlayer());
		Jumps(local.playerId, 20);

		// Massacre for the local player; one for a player not in the room and an award with no text are not shown.
		foreach (object[] award in new[] { new object[] { local.playerId, RoundStatEnum.Kill, 5 }, new object[] { 99, RoundStatEnum.Kill, 3 }, new object[] { master.Id, RoundStatEnum.Rescue, 0 } })
		{
			EventRoundStat stat = Arena.Remote.Make<EventRoundStat>();
			stat.playerA = (int)award[0];
			stat.roundStatEnum = (RoundStatEnum)award[1];
			stat.stat = award[2];
			master.Send(124, stat);
		}
		EventRoundOver over = Arena.Remote.Make<EventRoundOver>();
		master.Send(111, over);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Massacre:"), 1));
		Assert.Contains("got 5 kills", Engine.Drawn);
		Assert.Single(Object.FindObjectsOfType(typeof(GuiRoundStatMessage)));
		Arena.Run(1);
		Assert.Empty(master.Got(124));
		master.Leave();
	}
}
