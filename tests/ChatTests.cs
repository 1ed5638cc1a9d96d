using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ChatTests
{


	// Where the last frame drew this text, in screen coordinates.
	static Rect DrawnAt(string text)
	{
		System.Type frame = typeof(Engine).Assembly.GetType("UnityEngine.GuiFrame");
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
		List<string> texts = (List<string>)frame.GetField("texts", flags).GetValue(null);
		return ((List<Rect>)frame.GetField("rects", flags).GetValue(null))[texts.IndexOf(text)];
	}

	// The local player joins the room, then remotes with these names and teams; all are known once it returns.
	static Arena.Remote[] Room(string room, params object[] players)
	{
		Globals.nickname = "Local";
		Arena.Join(room);
		Arena.Remote[] remotes = new Arena.Remote[players.Length / 2];
		for (int i = 0; i < remotes.Length; i++) remotes[i] = Arena.Remote.Player((string)players[2 * i], (int)players[2 * i + 1]);
		return remotes;
	}

	static EventChatMessage Line(string text, bool team)
	{
		EventChatMessage m = Arena.Remote.Make<EventChatMessage>();
		m.message = text;
		m.isTeamChat = team;
		return m;
	}

	static void Say(string text, KeyCode key = KeyCode.Return)
	{
		Scene.Press(key);
		Engine.Type(text + "\n");
		Arena.RunUntil(() => false, 0.1f);
	}

	[Fact]
	public void Chat()
	{
		Arena.Remote[] r = Room("Chat", "Remote", 1);
		Arena.Remote remote = r[0];
		Engine.Run(10);

		// The remote's line shows with its name, then fades out.
		remote.Send(108, Line("hi all", false));
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("hi all"), 1));
		Assert.Contains("Remote:", Engine.Drawn);
		GuiChatMessage line = (GuiChatMessage)Object.FindObjectOfType(typeof(GuiChatMessage));
		Engine.Run(1);
		Assert.Equal(1f, Scene.Field<float>(line, "textAlpha"));

		// Return opens the chat (the others see the typing), Return sends.
		Scene.Press(KeyCode.Return);
		Assert.True(GuiChat.IsTyping());
		Assert.True(Arena.RunUntil(() => remote.Got(109).Count > 0, 1));
		Assert.Equal(true, remote.Got(109)[0][(byte)0]);
		Engine.Type("hello there\n");
		Assert.True(Arena.RunUntil(() => remote.Got(108).Count > 0, 1));
		Assert.Equal("hello there", (string)remote.Got(108)[0][(byte)0]);
		Assert.False(GuiChat.IsTyping());

		// A profane line is not sent.
		Engine.Run(2.1f);
		Say("oh shit");
		Arena.RunUntil(() => false, 0.5f);
		Assert.Single(remote.Got(108));

		Engine.Run(15);
		Assert.Equal(0f, Scene.Field<float>(line, "textAlpha"));
		Arena.Remote.LeaveAll();
	}
	static EventVoteKick Vote(int id)
	{
		EventVoteKick v = Arena.Remote.Make<EventVoteKick>();
		v.voteKickId = id;
		return v;
	}

	[Fact]
	public void Vote_kick()
	{
		Arena.Remote[] r = Room("Kick", "First", 0, "Second", 1);
		int local = PhotonHelper.LocalPlayerId;
		Arena.Pause();
		Engine.Click("Vote Kick");
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Kick First"), 1));

		// A click on First's block votes to kick First.
		Rect block = DrawnAt("Kick First");
		Input.mousePosition = new Vector3(block.x + 10, Screen.height - block.y - 10, 0);
		Input.SetKey(KeyCode.Mouse0, true);
		Assert.True(Arena.RunUntil(() => r[0].Got(125).Count > 0, 1));
		Input.SetKey(KeyCode.Mouse0, false);
		Assert.Equal(r[0].Id, r[0].Got(125)[0][(byte)0]);
		Assert.False(GuiPauseWindow.IsKicking());

		// Both others vote to kick the local player: 2 of 3 is enough.
		r[0].Send(125, Vote(local));
		r[1].Send(125, Vote(local));
		Assert.True(Arena.RunUntil(() => r[0].Got(126).Exists(h => (byte)h[(byte)0] == (byte)VoteKickStatus.Kicked), 1));
		Assert.Equal(2, r[0].Got(126).Count(h => (byte)h[(byte)0] == (byte)VoteKickStatus.Update));
		Assert.True(Arena.RunUntil(() => GameObject.Find("GuiPanels") != null, 4));
		Assert.True(System.DateTime.Parse(PlayerPrefs.GetString("ban_" + PhotonClient.roomName)) > System.DateTime.UtcNow.AddMinutes(9));
		Assert.Equal("You got kicked from the room", GuiError.errorMessage);
		Arena.Remote.LeaveAll();
	}

	[Fact]
	public void Scoreboard()
	{
		Arena.Remote[] r = Room("Scoreboard", "First", 1, "Second", 1);
		GuiScoreboardTab board = Arena.Entities.GetComponentInChildren<GuiScoreboardTab>();
		List<LocalEventScoreboardChanged> changed = Scene.Heard<LocalEventScoreboardChanged>();
		Arena.Pause();
		Engine.Step();
		Assert.True(Engine.Drawn.IndexOf("Second") < Engine.Drawn.IndexOf("First"));
		Assert.Equal(2, board.GetTeamPlayerCount(1));

		// First kills Second, twice: First ranks first.
		r[1].SendDeath(r[0].Id);
		r[1].SendDeath(r[0].Id);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(r[0].Id).kills == 2, 1));
		Engine.Step();
		Assert.True(Engine.Drawn.IndexOf("First") < Engine.Drawn.IndexOf("Second"));
		Assert.Equal(0, board.GetPlayerTeamRank(r[0].Id, 1));
		Assert.Equal(2, PhotonHelper.GetPlayer(r[1].Id).deaths);
		Assert.NotEmpty(changed);
		Arena.Remote.LeaveAll();
	}
	static EventChatTyping Typing(bool team)
	{
		EventChatTyping t = Arena.Remote.Make<EventChatTyping>();
		t.isTyping = true;
		t.isTeamChat = team;
		return t;
	}

	[Fact]
	public void Chat_spam_delay_length_and_team_key()
	{
		Arena.Remote[] r = Room("Spam", "Remote", 1);
		Engine.Run(2);
		Say("one");
		Scene.Press(KeyCode.Return);
		Engine.Type("two\n");
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Exists(t => t.StartsWith("Please wait: ")), 0.2f));
		Assert.True(GuiChat.IsTyping());
		Engine.Run(2);
		Engine.Type("\n");
		Assert.True(Arena.RunUntil(() => r[0].Got(108).Count == 2, 1));
		Assert.Equal("two", r[0].Got(108)[1][(byte)0]);

		Engine.Run(2.1f);
		Say(new string('x', 80), KeyCode.T);
		Assert.True(Arena.RunUntil(() => r[0].Got(108).Count == 3, 1));
		Assert.Equal(new string('x', 75), r[0].Got(108)[2][(byte)0]);
		Assert.Equal(true, r[0].Got(108)[2][(byte)1]);
		Arena.Remote.LeaveAll();
	}

	[Fact]
	public void Chat_typing_names_team_chat_and_the_dead()
	{
		Arena.Remote[] r = Room("Filters", "Mate", 1, "Foe", 0, "Watcher", -1);
		Engine.Run(10);
		if (GuiPauseWindow.IsVisible()) Scene.Press(KeyCode.Tab);

		// A spectator sees only spectators typing.
		r[1].Send(109, Typing(false));
		r[2].Send(109, Typing(false));
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Watcher"), 1));
		Assert.DoesNotContain("Foe", Engine.Drawn);

		// Joined to Mate's team and alive: the other team's team chat and the dead are not heard.
		Scene.Press(KeyCode.Escape);
		Engine.Click("Militia - Green [1]");
		Assert.True(Arena.RunUntil(() => PhotonHelper.LocalPlayer.IsAlive && PhotonHelper.GetPlayer(r[1].Id).IsAlive, 2));
		Engine.Run(1);
		r[1].Send(108, Line("foe team", true));
		r[0].Send(108, Line("mate team", true));
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("mate team"), 1));
		Assert.Contains("*TEAM*", Engine.Drawn);
		Assert.Contains("Local joined Militia", Engine.Drawn);
		r[1].SendDeath(0, EventPlayerDamage.DamageTypes.Suicide);
		Engine.Run(1.6f);
		r[1].Send(108, Line("from the dead", false));
		Arena.RunUntil(() => false, 0.5f);
		Assert.DoesNotContain("foe team", Engine.Drawn);
		Assert.DoesNotContain("from the dead", Engine.Drawn);

		Arena.Remote late = new Arena.Remote();
		late.SendPlayerInfo("Late", 0);
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Late has connected"), 1));
		late.Leave();
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Late has left"), 1));
		Arena.Remote.LeaveAll();
	}
	[Fact]
	public void Vote_kick_needs_three_players_enough_votes_one_vote_a_minute()
	{
		Arena.Remote[] r = Room("Two", "Other", 0);
		List<LocalEventServerMessage> said = Scene.Heard<LocalEventServerMessage>();
		Engine.Run(1);
		new LocalEventVoteKick(PhotonHelper.LocalPlayerId, r[0].Id);
		Assert.Equal("You cannot vote kick when there are 2 players in the game", said[said.Count - 1].message);
		Arena.Remote.LeaveAll();

		r = Room("Votes", "First", 0, "Second", 1, "Third", 0);
		int local = PhotonHelper.LocalPlayerId;
		said = Scene.Heard<LocalEventServerMessage>();
		Engine.Run(1);
		// 3 of 4 needed; First's vote moves to Second, so Second's vote leaves one.
		r[0].Send(125, Vote(local));
		Assert.True(Arena.RunUntil(() => r[1].Got(126).Count == 1, 1));
		Assert.Contains(said, m => m.message == "First voted to kick Local [1/3]");
		r[0].Send(125, Vote(r[1].Id));
		r[1].Send(125, Vote(local));
		Assert.True(Arena.RunUntil(() => r[1].Got(126).Count == 2, 1));
		Assert.Equal(1, r[1].Got(126)[1][(byte)2]);
		r[2].Send(125, Vote(local));
		Assert.True(Arena.RunUntil(() => r[1].Got(126).Count == 3, 1));
		Arena.RunUntil(() => false, 1);
		Assert.Equal(2, r[1].Got(126)[2][(byte)2]);
		Assert.DoesNotContain(r[1].Got(126), h => (byte)h[(byte)0] == (byte)VoteKickStatus.Kicked);

		new LocalEventVoteKick(local, r[1].Id);
		new LocalEventVoteKick(local, r[1].Id);
		Assert.Equal("You already voted for this player", said[said.Count - 1].message);
		new LocalEventVoteKick(local, r[2].Id);
		Assert.StartsWith("You have to wait 60.0 seconds", said[said.Count - 1].message);
		Assert.True(Arena.RunUntil(() => r[1].Got(125).Count > 0, 1));
		Arena.RunUntil(() => false, 0.5f);
		Assert.Single(r[1].Received, e => e.Code == 125 && (int)e[ExitGames.Client.Photon.Lite.LiteOpKey.ActorNr] == local);
		Arena.Remote.LeaveAll();
	}

	[Fact]
	public void Scoreboard_wins_spectators_leavers_and_kinds_of_death()
	{
		Arena.Load("Board");
		Arena.Remote master = new Arena.Remote();
		Arena.Joined();
		Arena.Remote other = new Arena.Remote();
		master.SendPlayerInfo("Master", 0, true);
		other.SendPlayerInfo("Other", 1, true);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(other.Id) != null && PhotonHelper.GetPlayer(other.Id).IsAlive, 1));
		GuiScoreboardTab board = Arena.Entities.GetComponentInChildren<GuiScoreboardTab>();
		Assert.Equal(1, board.GetAliveTeamPlayerCount(1));

		// Wins: a round won, a draw, the match over; the next round starts from none.
		EventRoundOver over = Arena.Remote.Make<EventRoundOver>();
		over.winningTeam = 1;
		master.Send(111, over);
		over.winningTeam = 2;
		master.Send(111, over);
		master.Send(115, Arena.Remote.Make<EventMatchOver>());
		Arena.Pause();
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("Militia (1/10 Wins)"), 1));
		Assert.Equal(1, board.GetTeamWins(1));
		master.Send(110, Arena.Remote.Make<EventRoundStart>());
		Assert.True(Arena.RunUntil(() => board.GetTeamWins(1) == 0, 1));

		// A fall counts a death, a suicide nothing.
		other.SendDeath(master.Id, EventPlayerDamage.DamageTypes.Suicide);
		other.SendDeath(master.Id, EventPlayerDamage.DamageTypes.Fall);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(other.Id).deaths == 1, 1));
		Arena.RunUntil(() => false, 0.2f);
		Assert.Equal(0, PhotonHelper.GetPlayer(master.Id).kills);
		Assert.Equal(0, board.GetAliveTeamPlayerCount(1));

		// Back to spectating, then gone.
		other.SendPlayerInfo("Other", -1);
		Assert.True(Arena.RunUntil(() => board.GetTeamPlayerCount(1) == 0, 1));
		Engine.Step();
		Assert.True(Engine.Drawn.IndexOf("Other") > Engine.Drawn.IndexOf(" Spectators:"));
		other.Leave();
		Assert.True(Arena.RunUntil(() => !Engine.Drawn.Contains("Other"), 1));
		master.Leave();
	}
}
