/*
 * Turns one player's game events into LocalEventAchievement awards, each carrying an Achievement
 * kind, a cash value taken from the shared static achievementProperties, a label and a count. Init
 * must run first: it stores the player id and subscribes handlers to the global event manager
 * (every player's deaths, damage and round events) and to this player's own manager (actions, team
 * joins, bomb use). Round start clears the per-round state (victims, headshot counts, first-kill
 * and first-blood flags, restock flag), while the kill streak, multi-kill chain, loss and loyalty
 * counters carry across rounds. LoadProperties fills the value table as a coroutine; awards made
 * before it has run read whatever the struct holds, by default zeros.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Cash value per award plus the limits that gate some awards: lastKillTimeThreshold and
	/// assistTimeThreshold are seconds compared with Time.time, while lossBonusThreshold and
	/// loyaltyBonusThreshold are counts of rounds.
	/// </summary>
	public struct AchievementProperties
	{
		public int kill;
		public int killStreak;
		public int multiKill;
		public float lastKillTimeThreshold;
		public int killAssist;
		public float assistTimeThreshold;
		public int teamWin;
		public int stillAlive;
		public int headshot;
		public int meleeKill;
		public int grenadeKill;
		public int restock;
		public int lastManStanding;
		public int lossBonus;
		public int lossBonusThreshold;
		public int firstKill;
		public int firstBlood;
		public int loyaltyBonus;
		public int loyaltyBonusThreshold;
		public int newMatch;
		public int decisiveKill;
		public int crossKill;
		public int bombActivate;
		public int bombDeactivate;
	}
	
	/// <summary>
	/// Kind of award carried by each LocalEventAchievement, stored as a byte.
	/// </summary>
	public enum Achievement : byte
	{
		Kill,
		KillStreak,
		MultiKill,
		KillAssist,
		TeamWin,
		StillAlive,
		Headshot,
		MeleeKill,
		GrenadeKill,
		Restock,
		LastManStanding,
		LosingTeamLoyalty,
		FirstKill,
		FirstBlood,
		Loyalty,
		NewMatch,
		DecisiveKill, // Killing the last man standing of the other team
		CrossKill, // Kill back the person that just killed you
		BombActivate,
		BombDeactivate
	}
	
	/// <summary>
	/// One table shared by every manager instance; LoadProperties writes it and the handlers only
	/// read it.
	/// </summary>
	public static AchievementProperties achievementProperties;
	/// <summary>
	/// Raised when LoadProperties starts and lowered once it has filled every value;
	/// LoadingProperties exposes it for polling.
	/// </summary>
	protected static bool loadingProperties = false;
	
	private int playerId;
	/// <summary>
	/// Kills since this player was last killed by someone else; round start does not reset it.
	/// </summary>
	protected int killStreak;
	/// <summary>
	/// Starts true so a restock before the first round start earns nothing; round start sets it to
	/// false, allowing one Restock award per round.
	/// </summary>
	protected bool hasRestocked = true;
	protected bool firstBloodAchieved;
	protected bool firstKillAchieved;
	/// <summary>
	/// Ids this player killed this round, checked for CrossKill when one of them kills this player;
	/// a victim killed twice appears twice.
	/// </summary>
	protected List<int> myVictims = new List<int>();
	/// <summary>
	/// Headshots this player landed on each victim this round; only the first three per victim are
	/// awarded.
	/// </summary>
	protected Dictionary<int, int> headshotCount = new Dictionary<int, int>();
	/// <summary>
	/// Rounds lost in a row; a win or joining a team sets it back to 0, a draw leaves it unchanged.
	/// </summary>
	protected int teamLosses;
	protected int loyaltyRounds;
	/// <summary>
	/// Length of the current chain of kills, each made within lastKillTimeThreshold seconds of the
	/// one before.
	/// </summary>
	protected int multiKills;
	protected float lastKillTime;
	protected bool hasStayedForMatchOver;
	/// <summary>
	/// Victim id mapped to the Time.time of this player's latest damage on them; round start does
	/// not clear it.
	/// </summary>
	private Dictionary<int, float>  assistDamageList = new Dictionary<int, float>();
	/// <summary>
	/// Last player who killed this one; round start sets it to 0.
	/// </summary>
	protected int myKiller;

	public void Init(int playerId)
	{
		this.playerId = playerId;

		// Global listeners hear events for every player, so each handler must check playerId
		// itself.
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventDeath>(OnEventDeath);
		eventManager.AddListener<EventRoundOver>(OnEventRoundOver);
		eventManager.AddListener<EventPlayerDamage>(OnEventPlayerDamage);
		eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
		eventManager.AddListener<EventMatchOver>(OnEventMatchOver);
		
		// This manager is keyed by playerId, so these handlers see only this player's own events.
		EventManager localEventManager = EventManagerFactory.GetEventManager(playerId);
		localEventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
		localEventManager.AddListener<EventJoinTeam>(OnEventJoinTeam);
		localEventManager.AddListener<LocalEventUsedBomb>(OnLocalEventUsedBomb);
	}
	
	/// <summary>
	/// Handles every death in the match; one death can raise several awards, in the order the
	/// checks below run.
	/// </summary>
	private void OnEventDeath(EventDeath eventDeath)
	{
		// The flag is shared by all players' kills, so only the first non-suicide death of a round
		// is considered, and the award goes only if this player was the attacker.
		if (!firstKillAchieved && eventDeath.attackerId != eventDeath.victimId)
		{
			firstKillAchieved = true;
			if (eventDeath.attackerId == playerId)
			{
				new LocalEventAchievement(playerId, Achievement.FirstKill, achievementProperties.firstKill, "First Kill", 1);
			}
		}
		
		// Killed by someone else: the streak ends and the killer is remembered; if this player had
		// already killed that killer this round, a CrossKill is awarded.
		if (eventDeath.victimId == playerId && eventDeath.attackerId != playerId)
		{
			killStreak = 0;
			myKiller = eventDeath.attackerId;
			
			if (myVictims.Contains(myKiller))
			{
				new LocalEventAchievement(playerId, Achievement.CrossKill, achievementProperties.crossKill, "Cross Kill", 1);
			}
		}
		
		if (eventDeath.attackerId == playerId && eventDeath.victimId != playerId)
		{
			killStreak++;
			// An award every fifth kill, scaled by the streak: with killStreak at 100 and a streak
			// of 10 the award is 1000, with count 10.
			if (killStreak % 5 == 0)
			{
				new LocalEventAchievement(playerId, Achievement.KillStreak, achievementProperties.killStreak*killStreak, "Kill Streak (x"+killStreak+")", killStreak);
			}
			new LocalEventAchievement(playerId, Achievement.Kill, achievementProperties.kill, "Killed Enemy", 1);
			
			// Chain check against the previous kill time. With a 4 second threshold and kills at
			// t=10, 12 and 15: at 10 the chain restarts at 1; at 12 (10+4 >= 12) it becomes 2 and
			// pays 300*2 = 600; at 15 (12+4 >= 15) it becomes 3 and pays 900.
			if (lastKillTime+achievementProperties.lastKillTimeThreshold >= Time.time)
			{
				multiKills++;
				new LocalEventAchievement(playerId, Achievement.MultiKill, achievementProperties.multiKill*multiKills, "Multi-Kill (x"+multiKills+")", multiKills);
			}
			else
			{
				multiKills = 1;
			}
			// Stored only after the comparison above, which needs the previous kill's time.
			lastKillTime = Time.time;
			
			if (eventDeath.damageType == EventPlayerDamage.DamageTypes.Melee)
			{
				new LocalEventAchievement(playerId, Achievement.MeleeKill, achievementProperties.meleeKill, "Melee Kill", 1);
			}
			
			if (eventDeath.damageType == EventPlayerDamage.DamageTypes.Nade)
			{
				new LocalEventAchievement(playerId, Achievement.GrenadeKill, achievementProperties.grenadeKill, "Grenade Kill", 1);
			}
			
			myVictims.Add(eventDeath.victimId);
			
			// Killing the player who last killed this one also earns CrossKill.
			if (eventDeath.victimId == myKiller)
			{
				new LocalEventAchievement(playerId, Achievement.CrossKill, achievementProperties.crossKill, "Cross Kill", 1);
			}
		}
		
		// Assist when someone else kills a player this player damaged recently. With a 3 second
		// threshold and damage at t=20, a death at t=22.5 qualifies (20 > 19.5) but one at t=23.5
		// does not (20 > 20.5 fails).
		if (eventDeath.attackerId != playerId && eventDeath.victimId != playerId)
		{
			if (assistDamageList.ContainsKey(eventDeath.victimId) &&
			    assistDamageList[eventDeath.victimId] > Time.time-achievementProperties.assistTimeThreshold)
			{
				new LocalEventAchievement(playerId, Achievement.KillAssist, achievementProperties.killAssist, "Kill Assist", 1);
			}
		}
		
		if (IsLastManStanding(eventDeath))
		{
			new LocalEventAchievement(playerId, Achievement.LastManStanding, achievementProperties.lastManStanding, "Last Man Standing", 1);
		}
		
		if (KilledLastManStanding(eventDeath))
		{
			new LocalEventAchievement(playerId, Achievement.DecisiveKill, achievementProperties.decisiveKill, "Decisive Kill", 1);
		}
	}

	/// <summary>
	/// True when a teammate of this player has just died and this player is alive; the count below
	/// includes this player, so a result of 1 means no other teammate is counted as alive.
	/// </summary>
	private bool IsLastManStanding(EventDeath eventDeath)
	{
		NetworkPlayer mePlayer = PhotonHelper.GetPlayer(playerId);
		if (mePlayer == null) return false;
		if (!mePlayer.IsAlive) return false;
		if (eventDeath.victimId == playerId) return false;	// Can't be last man standing if you were killed
		NetworkPlayer deceasedPlayer = PhotonHelper.GetPlayer(eventDeath.victimId);
		if (deceasedPlayer.teamId != mePlayer.teamId) return false;	// Not on the same team
		
		int teammatesRemaining = 0;
		
		foreach (KeyValuePair<int, NetworkPlayer> p in PhotonHelper.GetPlayers())
		{
			NetworkPlayer player = p.Value;
			
			if (player.teamId != mePlayer.teamId) continue;
			if (!player.IsAlive) continue;
			++teammatesRemaining;
		}
		
		return teammatesRemaining == 1;
	}

	/// <summary>
	/// True when this player killed an enemy and no other alive player remains on that enemy's
	/// team; the victim is skipped by id, so the test does not depend on the victim's own IsAlive
	/// value.
	/// </summary>
	private bool KilledLastManStanding(EventDeath eventDeath)
	{
		if (eventDeath.attackerId != playerId) return false;
		if (eventDeath.victimId == playerId) return false;
		NetworkPlayer meAsPlayer = PhotonHelper.GetPlayer(playerId);
		NetworkPlayer deceasedPlayer = PhotonHelper.GetPlayer(eventDeath.victimId);
		if (meAsPlayer.teamId == deceasedPlayer.teamId) return false;	// Same team
		
		int enemiesRemaining = 0;
		
		foreach (KeyValuePair<int, NetworkPlayer> p in PhotonHelper.GetPlayers())
		{
			NetworkPlayer player = p.Value;
			
			if (player.teamId != deceasedPlayer.teamId) continue;
			if (!player.IsAlive) continue;
			if (player.playerId == deceasedPlayer.playerId) continue;	// Not counting the deceased player
			++enemiesRemaining;
		}
		
		return enemiesRemaining == 0;
	}

	/// <summary>
	/// Awards round results for this player's team and advances the cross-round loss and loyalty
	/// counters.
	/// </summary>
	private void OnEventRoundOver(EventRoundOver eventRoundOver)
	{
		NetworkPlayer player = PhotonHelper.GetPlayer(playerId);
		if (player == null) return;
		if (player.teamId == -1) return; // The player never joined a team
		
		// A win pays TeamWin and ends any losing streak.
		if (eventRoundOver.winningTeam == player.teamId)
		{
			new LocalEventAchievement(playerId, Achievement.TeamWin, achievementProperties.teamWin, "Team Win", 1);
			teamLosses = 0;
		}
		else if (eventRoundOver.winningTeam != (int)GameLogicTeam.Team.Count)
		{
			// Reached only when the other team won; a draw, reported as Team.Count, neither counts
			// as a loss nor resets the streak. With a threshold of 3, the third loss in a row and
			// every further one pays lossBonus.
			teamLosses++;
			if (teamLosses >= achievementProperties.lossBonusThreshold)
			{
				new LocalEventAchievement(playerId, Achievement.LosingTeamLoyalty, achievementProperties.lossBonus, "Losing Team Loyalty (" + teamLosses + " Losses in a Row)", teamLosses);
			}
		}
		
		if (player.teamId != -1)
		{
			// The counter returns to 0 when it reaches the threshold, so with a threshold of 5 the
			// bonus comes every fifth round: 5, 10, 15 and so on.
			loyaltyRounds++;
			if (loyaltyRounds >= achievementProperties.loyaltyBonusThreshold)
			{
				loyaltyRounds = 0;
				new LocalEventAchievement(playerId, Achievement.Loyalty, achievementProperties.loyaltyBonus, "Loyalty Bonus (" + achievementProperties.loyaltyBonusThreshold + " Rounds Played)", achievementProperties.loyaltyBonusThreshold);
			}
		}
		
		// Paid to any player on a team who is still alive when the round ends.
		if (player.IsAlive)
		{
			new LocalEventAchievement(playerId, Achievement.StillAlive, achievementProperties.stillAlive, "Still Alive", 1);
		}
	}
	
	/// <summary>
	/// Watches all damage: first blood for the whole round, then headshot awards and assist timing
	/// for damage this player dealt.
	/// </summary>
	private void OnEventPlayerDamage(EventPlayerDamage eventPlayerDamge)
	{
		// Same shared-flag rule as first kill, applied to the round's first damage between two
		// different players.
		if (!firstBloodAchieved && eventPlayerDamge.attackerId != eventPlayerDamge.victimId)
		{
			firstBloodAchieved = true;
			if (eventPlayerDamge.attackerId == playerId)
			{
				new LocalEventAchievement(playerId, Achievement.FirstBlood, achievementProperties.firstBlood, "First Blood", 1);
			}
		}
		
		// Everything below counts only damage this player dealt.
		if (eventPlayerDamge.attackerId != playerId) return;
		
		if (eventPlayerDamge.damageType == EventPlayerDamage.DamageTypes.Head)
		{
			NetworkPlayer player = PhotonHelper.GetPlayer(eventPlayerDamge.victimId);
			
			// Count for this hit on this victim: 1 for a first headshot, 3 for the third; from the
			// fourth on, nothing is awarded until round start clears the table.
			int count = 1;
			if (!headshotCount.ContainsKey(eventPlayerDamge.victimId))
			{
				headshotCount.Add(eventPlayerDamge.victimId, 1);
			}
			else
			{
				headshotCount[eventPlayerDamge.victimId]++;
				count = headshotCount[eventPlayerDamge.victimId];
			}
			
			if (count <= 3)
			{
				new LocalEventAchievement(playerId, Achievement.Headshot, achievementProperties.headshot, "Headshot", 1);
			}
		}
		
		
		// Keeps only the latest damage time for each victim, which the assist check in
		// OnEventDeath compares with the death time.
		if (!assistDamageList.ContainsKey(eventPlayerDamge.victimId))
		{
			assistDamageList.Add(eventPlayerDamge.victimId, Time.time);
		}
		else
		{
			assistDamageList[eventPlayerDamge.victimId] = Time.time;
		}
	}
	
	private void OnEventPlayerAction(EventPlayerAction eventPlayerAction)
	{
		// Only the first restock of a round counts; LoadProperties sets restock to -300, so this
		// award carries a negative value.
		if (eventPlayerAction.actionId == EventPlayerAction.ActionTypes.RestockAmmo && !hasRestocked)
		{
			hasRestocked = true;
			new LocalEventAchievement(playerId, Achievement.Restock, achievementProperties.restock, "Restock Ammo", 1);
		}
	}
	
	/// <summary>
	/// Clears the per-round state; firstBlood and firstKill must be false again for those awards to
	/// be possible this round.
	/// </summary>
	private void OnEventRoundStart(EventRoundStart eventRoundStart)
	{
		hasRestocked = false;
		firstBloodAchieved = false;
		firstKillAchieved = false;
		
		myVictims.Clear();
		headshotCount.Clear();
		myKiller = 0;
		
		// The first round start after a match over that this manager heard pays the new-match
		// bonus once.
		if (hasStayedForMatchOver)
		{
			hasStayedForMatchOver = false;
			new LocalEventAchievement(playerId, Achievement.NewMatch, achievementProperties.newMatch, "New Match Bonus", 1);
		}
	}
	
	private void OnEventJoinTeam(EventJoinTeam eventJoinTeam)
	{
		// Joining a team, including switching, starts the losing streak over.
		teamLosses = 0;
	}
	
	private void OnEventMatchOver(EventMatchOver eventMatchOver)
	{
		hasStayedForMatchOver = true;
	}
	
	private void OnLocalEventUsedBomb(LocalEventUsedBomb eventUsedBomb)
	{
		if (eventUsedBomb.isActivate)
		{
			new LocalEventAchievement(playerId, Achievement.BombActivate, achievementProperties.bombActivate, "Bomb Activated", 1);
		}
		else
		{
			new LocalEventAchievement(playerId, Achievement.BombDeactivate, achievementProperties.bombDeactivate, "Bomb Deactivated", 1);
		}
	}

	/// <summary>
	/// Lets callers poll whether LoadProperties is still running.
	/// </summary>
	public static bool LoadingProperties()
	{
		return loadingProperties;
	}

	/// <summary>
	/// Coroutine: it raises the flag, yields one frame, then fills a fresh table with fixed values
	/// and lowers the flag.
	/// </summary>
	public static IEnumerator LoadProperties()
	{
		loadingProperties = true;
		
		yield return 0;

		achievementProperties = new AchievementManager.AchievementProperties();
		
		AchievementManager.achievementProperties.kill = 500;
		AchievementManager.achievementProperties.killStreak = 100;
		AchievementManager.achievementProperties.multiKill = 300;
		AchievementManager.achievementProperties.lastKillTimeThreshold = 4.0f;
		AchievementManager.achievementProperties.killAssist = 300;
		AchievementManager.achievementProperties.assistTimeThreshold = 3.0f;
		AchievementManager.achievementProperties.teamWin = 500;
		AchievementManager.achievementProperties.stillAlive = 200;
		AchievementManager.achievementProperties.headshot = 100;
		AchievementManager.achievementProperties.meleeKill = 600;
		AchievementManager.achievementProperties.grenadeKill = 600;
		AchievementManager.achievementProperties.restock = -300;
		AchievementManager.achievementProperties.lastManStanding = 300;
		AchievementManager.achievementProperties.lossBonus = 500;
		AchievementManager.achievementProperties.lossBonusThreshold = 3;
		AchievementManager.achievementProperties.firstKill = 300;
		AchievementManager.achievementProperties.firstBlood = 200;
		AchievementManager.achievementProperties.loyaltyBonus = 1000;
		AchievementManager.achievementProperties.loyaltyBonusThreshold = 5;
		AchievementManager.achievementProperties.newMatch = 1000;
		AchievementManager.achievementProperties.decisiveKill = 300;
		AchievementManager.achievementProperties.crossKill = 100;
		AchievementManager.achievementProperties.bombActivate = 500;
		AchievementManager.achievementProperties.bombDeactivate = 500;

		AchievementManager.loadingProperties = false;
	}

	private static string GetAchievementDownloadLocation()
	{
		if (Application.isEditor)
		{
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/Achievements.xml";
		}
		else
		{
			return Application.dataPath + "/Properties/Achievements.xml";
		}
	}
}
