using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ChatTests
{
	// The event manager keeps its listeners weakly: these stay referenced.
	static readonly List<object> listeners = new List<object>();

	static List<T> Heard<T>() where T : LocalEvent
	{
		List<T> heard = new List<T>();
		EventManager.CallbackFunction<T> listener = heard.Add;
		listeners.Add(listener);
		EventManagerFactory.GetEventManager().AddListener<T>(listener);
		return heard;
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}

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
		for (int i = 0; i < remotes.Length; i++)
		{
			remotes[i] = new Arena.Remote();
			remotes[i].SendPlayerInfo((string)players[2 * i], (int)players[2 * i + 1]);
		}
		Assert.True(Arena.RunUntil(() => System.Array.TrueForAll(remotes, r => PhotonHelper.GetPlayer(r.Id) != null && PhotonHelper.GetPlayer(r.Id).playerName != null), 1));
		return remotes;
	}

	static void Leave(Arena.Remote[] remotes)
	{
		foreach (Arena.Remote r in remotes) r.Leave();
	}

	static EventChatMessage Line(string text, bool team)
	{
		EventChatMessage m = Arena.Remote.Make<EventChatMessage>();
		m.message = text;
		m.isTeamChat = team;
		return m;
	}

	static void Say(string text)
	{
		Press(KeyCode.Return);
		Engine.Type(text + "\n");
		Arena.RunUntil(() => !GuiChat.IsTyping(), 0.2f);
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
		FieldInfo alpha = typeof(GuiChatMessage).GetField("textAlpha", BindingFlags.NonPublic | BindingFlags.Instance);
		Engine.Run(1);
		Assert.Equal(1f, (float)alpha.GetValue(line));

		// Return opens the chat (the others see the typing), Return sends.
		Press(KeyCode.Return);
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
		Assert.Equal(0f, (float)alpha.GetValue(line));
		Leave(r);
	}
}
