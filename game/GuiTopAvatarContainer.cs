/*
 * Keeps a row of avatar objects at the top of the screen in sync with the scoreboard, one per
 * player. avatarList holds one dictionary per team id, mapping player id to GuiAvatarTop. On each
 * scoreboard change, both teams create, reposition or remove avatars. Death, spawn and spectate
 * events update the killer and spectated flags. Health and damage show for the local player's
 * team, or for everyone while a team player is dead. Update drives each avatar's DoUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiTopAvatarContainer : MonoBehaviour {
	public Transform avatarTopPrefab;
	public GuiScoreboardTab guiScoreboardTab;

	/// <summary>
	/// Pixel offsets: SWAT avatars start at -103 and step left 33 per rank, while Militia avatars
	/// start at 70 and step right.
	/// </summary>
	private readonly int SWAT_START = -103;
	private readonly int MILITIA_START = 70;
	private readonly int TOP_AVATAR_WIDTH = 33;
	/// <summary>
	/// Indexed directly by team id, so the ids used here must be 0 or 1.
	/// </summary>
	private Dictionary<int, GuiAvatarTop>[] avatarList = new Dictionary<int, GuiAvatarTop>[] { new Dictionary<int, GuiAvatarTop>(), new Dictionary<int, GuiAvatarTop>() };

	// Use this for initialization
	void Start () {
		var eventManager = EventManagerFactory.GetLocalPlayerEventManager();
		eventManager.AddListener<LocalEventScoreboardChanged>(OnLocalEventScoreboardChanged);
		eventManager.AddListener<LocalEventSpectateChanged>(OnLocalEventSpectateChanged);
		eventManager.AddListener<EventDeath>(OnEventDeath);
		eventManager.AddListener<LocalEventPlayerSpawned>(OnLocalEventPlayerSpawned);
		
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);
		if (!GuiGameplayOptionsTab.showHud) {
			// With the HUD off, the container is moved below the screen.
			transform.position = new Vector3(0, -2, 0);
		}
	}
	
	private void OnEventGameplayOption(EventGameplayOption e) {
		if (e.key == "ShowHud") {
			if (e.value == true.ToString()) {
				transform.position = new Vector3(0.5f, 1.0f, 0);
			} else {
				transform.position = new Vector3(0.5f, -2, 0);
			}
			return;
		}
	}
	
	private void OnEventDeath(EventDeath e) {
		for (int i=0; i<2; i++) {
			foreach(var kvp in avatarList[i]) {
				if (kvp.Key == PhotonHelper.LocalPlayerId) {
					continue;
				}
				// Flags only the avatar of the attacker. The local player's own avatar is skipped.
				kvp.Value.SetKiller(e.attackerId == kvp.Key);
			}
		}
	}

	private void OnLocalEventPlayerSpawned(LocalEventPlayerSpawned e) {
		for (int i=0; i<2; i++) {
			foreach(var kvp in avatarList[i]) {
				if (kvp.Key == PhotonHelper.LocalPlayerId) {
					continue;
				}
				// Respawning clears every killer flag and limits stats to the local player's own
				// team.
				kvp.Value.SetKiller(false);
			}
		}

		ShowAvatarStats(false);
	}

	void OnLocalEventScoreboardChanged(LocalEventScoreboardChanged e) {
		UpdateFromScoreboard((int)GameLogicTeam.Team.SWAT);
		UpdateFromScoreboard((int)GameLogicTeam.Team.Militia);
	}
	
	void OnLocalEventSpectateChanged(LocalEventSpectateChanged e) {
		for (int i=0; i<2; i++) {
			foreach(var kvp in avatarList[i]) {
				// Only the avatar whose id matches the spectate target is marked.
				kvp.Value.SetIsSpecated(e.targetPlayerId == kvp.Key);
			}
		}
	}
	
	private void UpdateFromScoreboard(int teamId) {
		List<int> teamPlayerIds = guiScoreboardTab.GetTeamPlayerIds(teamId);
		foreach(int playerId in teamPlayerIds) {
			if (avatarList[teamId].ContainsKey(playerId)) {
				UpdateAvatar(playerId, teamId);
			} else {
				CreateAvatar(playerId, teamId);
			}
		}

		// Ids to remove are collected first, because the dictionary cannot change while its keys
		// are being enumerated.
		var playerIdsToRemove = new List<int>();
		foreach(int playerId in avatarList[teamId].Keys) {
			if (!teamPlayerIds.Contains(playerId)) {
				playerIdsToRemove.Add(playerId);
			}
		}
		foreach(int playerId in playerIdsToRemove) {
			RemoveAvatar(playerId, teamId);
		}

		// A dead local player who is on a team sees stats for everyone.
		if (PhotonHelper.LocalPlayer.teamId != -1 && !PhotonHelper.LocalPlayer.IsAlive) {
			ShowAvatarStats(true);
		} else {
			ShowAvatarStats(false);
		}
	}

	private void ShowAvatarStats(bool showAll) {
		for (int i=0; i<2; i++) {
			// A local teamId of -1 matches neither index, so without showAll no stats are shown.
			bool showTeamStats = i == PhotonHelper.LocalPlayer.teamId;
			foreach(var avatar in avatarList[i].Values) {
				avatar.ShowHealth(showTeamStats || showAll);
				avatar.ShowDamage(showTeamStats || showAll);
			}
		}
	}

	private void UpdateAvatar(int playerId, int teamId) {
		if (!avatarList[teamId].ContainsKey(playerId)) {
			return;
		}
		
		var playerTeamRank = guiScoreboardTab.GetPlayerTeamRank(playerId, teamId);
		// For SWAT at rank 2: -103 + 2*-1*33 = -169. For Militia at rank 2: 70 + 2*33 = 136.
		int position = (teamId == (int)GameLogicTeam.Team.SWAT ? SWAT_START : MILITIA_START) + playerTeamRank * (teamId == (int)GameLogicTeam.Team.SWAT ? -1 : 1) * TOP_AVATAR_WIDTH;
		var avatar = avatarList[teamId][playerId];
		avatar.SetOffset(position, 0);
	}

	private void CreateAvatar(int playerId, int teamId) {
		var t = (Transform)Instantiate(avatarTopPrefab);
		t.parent = transform;
		var avatar = t.GetComponent<GuiAvatarTop>();
		avatar.Initialize(playerId);

		avatar.SetSelected(playerId == PhotonHelper.LocalPlayerId);
		// The avatar must be added before UpdateAvatar, which returns early for unknown ids.
		avatarList[teamId].Add(playerId, avatar);
		if (teamId == (int)GameLogicTeam.Team.Militia) {
			avatar.SetFlipped();
		}
		UpdateAvatar(playerId, teamId);
	}
	
	private void RemoveAvatar(int playerId, int teamId) {
		// The GameObject is destroyed before the entry is removed, because the lookup needs the
		// entry.
		Destroy(avatarList[teamId][playerId].gameObject);
		avatarList[teamId].Remove(playerId);
	}
	
	private void Update() {
		for(int i=0; i<2; i++) {
			foreach(var avatar in avatarList[i].Values) {
				avatar.DoUpdate();
			}
		}
	}
}
