/*
 * Bridges the hosting web page and the game. On start it asks the page's script to initialise and
 * call back with the user's id and token. A non-guest is authenticated, and Globals is filled from
 * the user-info reply, while a guest is marked authed at once. The statics userID, token and
 * authed hold that state for every other method. After each level load, a non-guest has gameplay
 * event listeners and a per-minute timer attached, and those handlers turn game events into named
 * stat increments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//This is the primary proxy for learning NPlayServices API info and passing it to the Unity-based plugin. The UnityEngine.Application.ExternalEval function is used to sent messages to the page
//and immediately receive back responses, which are relayed back through the 'OnNPlayAPILoaded' function.
public class NPlayWeb : MonoBehaviour
{
    
    /// <summary>
    /// -1 marks a guest; it is also restored whenever the id field fails to parse.
    /// </summary>
    private static int userID = -1;
    private static string token = string.Empty;

	/// <summary>
	/// Set true at once for a guest, or only after both the authentication and the user-info
	/// requests succeed.
	/// </summary>
	public static bool authed = false;
    
    void Start()
    {
        // The object survives scene loads so OnLevelWasLoaded keeps firing and the callback target
        // stays alive; the page script is only called if NPlayUnitySupport exists, otherwise no
        // callback ever arrives and authed stays false.
        DontDestroyOnLoad(gameObject);

        //Application.ExternalEval() used to send queries to backend JS interface and call back into C# using OnNPlayAPILoaded() below.
        Application.ExternalEval(
           "if(typeof(NPlayUnitySupport) != 'undefined'){ " +
           "NPlayUnitySupport.initAPI('NPlayWeb', 'OnNPlayAPILoaded');" + 
           "};"
       );
    }
    
    private void OnNPlayAPILoaded(string info)
    {
        // Expects exactly "id|token", for example "42|abc" gives userID 42 and token "abc"; an
        // empty string or three fields gives a length other than two and returns with nothing
        // changed.
        string[] userInfoParams = info.Split(new string[]{"|"}, StringSplitOptions.None);
        if(userInfoParams.Length != 2)
            return;
        if(!int.TryParse(userInfoParams[0], out userID))
        {
            // A non-numeric id leaves the caller a guest, and the token keeps its previous value.
            userID = -1;
            return;
        }
        token = userInfoParams[1];
        
        if(!IsGuest())
        {
            StartCoroutine(Auth());
        }
        else
        {
	        authed = true;
        }
    }

	public void init()
	{
		Auth();
		// An empty string splits into one field, so this call returns without changing anything;
		// the lines after it then leave the guest defaults.
		OnNPlayAPILoaded(string.Empty);
		userID = -1;
		token = string.Empty;
		authed = false;
	}

	/// <summary>
	/// The two requests run in order, each awaited as a nested coroutine. If authentication fails
	/// nothing is written; if only user info fails, nickname and isRegistered are set but authed
	/// stays false.
	/// </summary>
	IEnumerator Auth()
	{
		NPlay_AuthenticateResponse authResponse = new NPlay_AuthenticateResponse();
		yield return StartCoroutine(NPlay_Services.Authenticate.Execute(userID, token, authResponse));

		if (authResponse.success)
		{
			Globals.nickname = authResponse.username;
			Globals.isRegistered = true;

			NPlay_UserInfoResponse userInfo = new NPlay_UserInfoResponse();
			yield return StartCoroutine(NPlay_Services.UserInfo.Execute(userID, userInfo));

			if (userInfo.success)
			{
				Globals.avatarUrl = userInfo.avatarUrl;
				Globals.loadedClanInfo = userInfo.clans;
				Globals.hasClans = Globals.loadedClanInfo.Count > 0;
				Globals.friendList = userInfo.friends;
                authed = true;
			}
		}
	}

    static bool IsGuest()
    {
        return userID == -1;
    }
    
	/// <summary>
	/// Written as a coroutine so it can wait one frame first. Every handler is removed before any
	/// is added, and they are only re-added when the scene contains __RequiredGameElements, so
	/// other scenes get no stat tracking and no minute timer.
	/// </summary>
	IEnumerator OnLevelWasLoaded(int index)
	{
		// An extra frame is need for things to init.
		yield return 0;
		if (!IsGuest())
		{
			EventManagerFactory.GetLocalPlayerEventManager().RemoveListener<LocalEventAchievement>(OnLocalEventAchievement);
			EventManagerFactory.GetLocalPlayerEventManager().RemoveListener<EventPlayerDamage>(OnEventPlayerDamage);
			EventManagerFactory.GetLocalPlayerEventManager().RemoveListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);
			EventManagerFactory.GetEventManager().RemoveListener<EventRoundOver>(OnEventRoundOver);
            EventManagerFactory.GetEventManager().RemoveListener<EventMatchOver>(OnEventMatchOver);
            EventManagerFactory.GetEventManager().RemoveListener<EventDeath>(OnEventDeath);
			// Stopping by name matches the string-based start below, which lets the timer be
			// cancelled here.
			StopCoroutine("TimePlayed");
			if (GameObject.Find("__RequiredGameElements") != null)
			{
				EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventAchievement>(OnLocalEventAchievement);
				EventManagerFactory.GetLocalPlayerEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
				EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);
				EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
				EventManagerFactory.GetEventManager().AddListener<EventMatchOver>(OnEventMatchOver);
                EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
				StartCoroutine("TimePlayed");
			}
			// Runs on every level load for a non-guest, whether or not the listeners were
			// attached.
			NPlay_Services.Stats.ForceSendStats();
		}
	}
	
	IEnumerator TimePlayed()
	{
		while (true)
		{
			// Only complete minutes are counted; time since the last tick is lost when the
			// coroutine is stopped.
			yield return new WaitForSeconds(60);
			NPlay_Services.Stats.AddStat("minutesPlayed");
		}
	}
    
	void OnEventDeath(EventDeath eventData)
	{
		// Suicides and team swaps are not counted as deaths.
		if (eventData.victimId == PhotonHelper.LocalPlayerId && eventData.damageType != EventPlayerDamage.DamageTypes.Suicide && eventData.damageType != EventPlayerDamage.DamageTypes.SwappedTeams)
		{
			NPlay_Services.Stats.AddStat("deaths.total");
		}
		// Self-kills are excluded; weapon types outside this switch add only to kills.total.
		if (eventData.attackerId == PhotonHelper.LocalPlayerId && eventData.attackerId != eventData.victimId)
		{
			NPlay_Services.Stats.AddStat("kills.total");
			switch (eventData.weaponType)
			{
				case WeaponModel.WeaponType.Melee:
					NPlay_Services.Stats.AddStat("kills.melee");
					break;
				case WeaponModel.WeaponType.MP5:
					NPlay_Services.Stats.AddStat("kills.mp5");
					break;
				case WeaponModel.WeaponType.M4A1:
					NPlay_Services.Stats.AddStat("kills.m4a1");
					break;
				case WeaponModel.WeaponType.Shotgun:
					NPlay_Services.Stats.AddStat("kills.shotgun");
					break;
				case WeaponModel.WeaponType.Sniper:
					NPlay_Services.Stats.AddStat("kills.sniper");
					break;
				case WeaponModel.WeaponType.Nade:
					NPlay_Services.Stats.AddStat("kills.nade");
					break;
				case WeaponModel.WeaponType.Machinegun:
					NPlay_Services.Stats.AddStat("kills.machinegun");
					break;
			}
		}
	}
    
	void OnEventRoundOver(EventRoundOver eventData)
	{
		NetworkPlayer localPlayer = PhotonHelper.LocalPlayer;
		if (localPlayer == null)
			return;
        // A teamId of -1 means no team, so the round result is not recorded.
        if (localPlayer.teamId == -1)
            return;
		// A winningTeam equal to Team.Count is read as a draw.
		if (eventData.winningTeam == (int)GameLogicTeam.Team.Count)
		{
			NPlay_Services.Stats.AddStat("rounds.draw");
		}
		else if (eventData.winningTeam == localPlayer.teamId)
		{
			NPlay_Services.Stats.AddStat("rounds.won");
		}
		else
		{
			NPlay_Services.Stats.AddStat("rounds.lost");
		}
	}
    
	void OnEventMatchOver(EventMatchOver eventData)
	{
		NetworkPlayer localPlayer = PhotonHelper.LocalPlayer;
		if (localPlayer == null)
			return;

        if (localPlayer.teamId == -1)
            return;

		// There is no draw branch here, so any winningTeam other than the player's counts as a
		// loss.
		if (eventData.winningTeam == localPlayer.teamId)
		{
			NPlay_Services.Stats.AddStat("matches.won");
		}
		else
		{
			NPlay_Services.Stats.AddStat("matches.lost");
		}
	}
    
	void OnEventPlayerDamage(EventPlayerDamage eventData)
	{
		if (eventData.playerId == eventData.victimId)
			return;
		if (eventData.attackerId == eventData.victimId)
			return;
		// Damage adds its amount, while hits.total adds one; Melee and Nade hits are filed under
		// hits.body.
		NPlay_Services.Stats.AddStat("damage", eventData.damage);
		NPlay_Services.Stats.AddStat("hits.total");
		switch (eventData.damageType)
		{
			case EventPlayerDamage.DamageTypes.Head:
				NPlay_Services.Stats.AddStat("hits.head");
				break;
			case EventPlayerDamage.DamageTypes.Body:
			case EventPlayerDamage.DamageTypes.Melee:
			case EventPlayerDamage.DamageTypes.Nade:
				NPlay_Services.Stats.AddStat("hits.body");
				break;
			case EventPlayerDamage.DamageTypes.Arms:
				NPlay_Services.Stats.AddStat("hits.arms");
				break;
			case EventPlayerDamage.DamageTypes.Legs:
				NPlay_Services.Stats.AddStat("hits.legs");
				break;
		}
	}
    
	void OnLocalEventWeaponFire(LocalEventWeaponFire eventData)
	{
		NPlay_Services.Stats.AddStat("shotsFired");
	}
    
	void OnLocalEventAchievement(LocalEventAchievement eventData)
	{
		switch (eventData.achievement)
		{
			case AchievementManager.Achievement.KillAssist:
				NPlay_Services.Stats.AddStat("assists");
				break;
			case AchievementManager.Achievement.KillStreak:
				// The key includes the value, so an achievementValue of 5 increments
				// "killStreaks.5".
				NPlay_Services.Stats.AddStat("killStreaks." + eventData.achievementValue, 1);
				break;
			case AchievementManager.Achievement.MultiKill:
				NPlay_Services.Stats.AddStat("multiKills." + eventData.achievementValue, 1);
				break;
		}
	}
    
}
