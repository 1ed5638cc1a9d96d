/*
 * Tests several PlayMaker actions by starting each one as the active action of an FSM and checking
 * the variables it fills, the events it sends and the objects it changes. Run hands back the Fsm
 * so a test can read its sent events and its active action. Target points an action's owner field
 * at a chosen object. The brand test saves BrandManager's non-public static fields and restores
 * them at the end, and it clears the environment variable it sets, so later tests start from the
 * same brand state.
 */
using System;
using System.IO;
using System.Reflection;
using Custom.PlayMaker.Actions;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class PlayMakerTests
{
	// Runs the action as the active state of a PlayMakerFSM on a fresh object.
	static Fsm Run(FsmStateAction action)
	{
		Fsm fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>().Fsm;
		fsm.Start(action);
		return fsm;
	}

	/// <summary>
	/// Wraps the object in an owner-default set to SpecifyGameObject, so the action works on that
	/// object instead of on the FSM's owner.
	/// </summary>
	static FsmOwnerDefault Target(GameObject go)
	{
		return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Value = go } };
	}

	[Fact]
	public void PMLocalEventAchievement_puts_the_local_players_achievement_into_variables_and_sends_its_event()
	{
		Scene.Fresh();
		EventManagerFactory.Reset();
		// The local player has id 1, so only achievements raised for player 1 should reach the
		// action.
		PhotonHelper.LocalPlayerId = 1;
		PMLocalEventAchievement action = new PMLocalEventAchievement();
		action.Reset();
		action.cashValue = new FsmInt();
		action.messageValue = new FsmString();
		action.fsmSendEvent = new FsmEvent("ACHIEVED");
		Fsm fsm = Run(action);

		// An achievement for player 2 sends no event.
		new LocalEventAchievement(2, AchievementManager.Achievement.Kill, 10, "other", 1);
		Assert.Empty(fsm.SentEvents);
		// Player 1's kill, worth 50, copies its cash and its message into the variables, sends the
		// event and finishes the action.
		new LocalEventAchievement(1, AchievementManager.Achievement.Kill, 50, "Kill", 1);
		Assert.Equal(50, action.cashValue.Value);
		Assert.Equal("Kill", action.messageValue.Value);
		Assert.Equal("ACHIEVED", Assert.Single(fsm.SentEvents).Name);
		Assert.True(action.Finished);

		// The event is the state's transition: the state is left, so the kill's next achievement is not taken.
		new LocalEventAchievement(1, AchievementManager.Achievement.KillStreak, 75, "Kill Streak (x2)", 2);
		Assert.Equal(50, action.cashValue.Value);
		Assert.Null(fsm.ActiveAction);
	}

	[Fact]
	public void GetIsLite_sends_isLite_for_unlisted_sites_and_isNotLite_for_the_full_brand()
	{
		Scene.Fresh();
		// BrandManager keeps what it has detected in non-public statics. They are saved here and
		// written back in finally, so this test leaves no brand behind for the tests that follow.
		FieldInfo[] statics = typeof(BrandManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic);
		object[] saved = Array.ConvertAll(statics, f => f.GetValue(null));
		try
		{
			GetIsLite action = new GetIsLite { isLite = new FsmEvent("LITE"), isNotLite = new FsmEvent("FULL") };
			new GameObject("BrandManager").AddComponent<BrandManager>();
			// A bare BrandManager whose page gives no reply ends up as a lite brand, so the action
			// sends LITE.
			Assert.Equal("LITE", Assert.Single(Run(action).SentEvents).Name);

			// The portal's page answers the player's script with its own URL.
			Scene.Fresh();
			Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", "http://www.portal.example/BeGone/BeGone.unity3d");
			GameObject brand = new GameObject("BrandManager");
			brand.AddComponent<BrandManager>();
			brand.SendMessage("OnIFrameLoaded", "http://www.portal.example/BeGone/");
			Assert.Equal("FULL", Assert.Single(Run(action).SentEvents).Name);
			Assert.True(action.Finished);
		}
		finally
		{
			// Clearing the variable keeps the portal URL away from later tests.
			Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", null);
			for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, saved[i]);
		}
	}

	[Fact]
	public void GUIText_actions_get_and_set_text_offset_and_colour()
	{
		Scene.Fresh();
		GameObject go = new GameObject("Label");
		GUIText text = go.AddComponent<GUIText>();
		text.text = "Score";
		text.pixelOffset = new Vector2(3, 4);

		GetGUIText getText = new GetGUIText();
		getText.Reset();
		getText.gameObject = Target(go);
		Run(getText);
		Assert.Equal("Score", getText.text.Value);

		GetGUITextOffset getOffset = new GetGUITextOffset { gameObject = Target(go), y = new FsmFloat() };
		Run(getOffset);
		Assert.Equal(4f, getOffset.y.Value);

		SetGUITextOffset setOffset = new SetGUITextOffset { gameObject = Target(go), x = new FsmFloat { Value = 7 }, y = new FsmFloat { Value = 8 }, everyFrame = true };
		Run(setOffset);
		Assert.Equal(new Vector2(7, 8), text.pixelOffset);
		// Every frame the offset follows its variables.
		setOffset.y.Value = 9;
		Engine.Step();
		Assert.Equal(new Vector2(7, 9), text.pixelOffset);

		// The owner's own GUIText is used when no object is named.
		SetGUITextColor setColor = new SetGUITextColor { gameObject = new FsmOwnerDefault(), color = new FsmColor { Value = Color.red } };
		// The Fsm is built directly on the label object instead of through Run. Run would put the
		// FSM on a new object that has no GUIText.
		Fsm fsm = new Fsm(go);
		fsm.Start(setColor);
		Assert.Equal(Color.red, text.material.color);
		Assert.True(setColor.Finished);
	}

	[Fact]
	public void OpenUrl_sends_the_page_to_the_url_in_one_quoted_script()
	{
		// The ExternalEval call is read back from console output. Console.Out is swapped for a
		// StringWriter and put back in finally, even if a Run throws.
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try
		{
			// The URL holds single quotes and ends in a backslash. The expected script escapes
			// each quote as \' and doubles the backslash, so the quoted string stays closed.
			Run(new OpenUrl { url = "http://www.example.com/?a='b'\\" });
			// With no url set, the script still runs, with an empty quoted string.
			Run(new OpenUrl());
		}
		finally
		{
			System.Console.SetOut(console);
		}
		Assert.Contains("ExternalEval: top.location.href = 'http://www.example.com/?a=\\'b\\'\\\\'", log.ToString());
		Assert.Contains("ExternalEval: top.location.href = ''", log.ToString());
	}
}
