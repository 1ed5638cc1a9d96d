/*
 * Scene-level team logic. Start subscribes to events, stores the static instance used by
 * GetSpawnForTeam, and sorts every Spawn in the scene into a list per team. Each round start
 * destroys leftover grenades and ragdolls, and the local player's spawn turns off the welcome
 * camera. GetSpawnForTeam maps a player's index within their team onto that team's spawn list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLogicTeam : MonoBehaviour
{
	public enum Team : int
	{
		SWAT,		// 0
		Militia,	// 1
		Count,		// 2: no team, a drawn round
	}
	
	public GameObject cameraGameplayGO;
	public GameObject cameraWelcomeGO;
	public GameObject gradientOverlay;
	public GuiScoreboardTab guiScoreboard;
	/// <summary>
	/// One list per real team, indexed by the Team value; Team.Count sizes the array at 2.
	/// </summary>
	private List<Spawn>[] teamSpawns = new List<Spawn>[(int)Team.Count];
	private static GameLogicTeam instance;
	
	private void Start()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventPlayerJoined>(OnEventPlayerJoined);
		eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
		
		instance = this;
		
		FindTeamSpawns();
	}
	
	private void FindTeamSpawns()
	{
		Spawn[] spawns = FindObjectsOfType(typeof(Spawn)) as Spawn[];
		
		teamSpawns[(int)Team.SWAT] = new List<Spawn>();
		teamSpawns[(int)Team.Militia] = new List<Spawn>();
		
		foreach (Spawn spawn in spawns)
		{
			teamSpawns[(int)spawn.team].Add(spawn);
		}
	}
	
	private void OnEventPlayerJoined(EventPlayerJoined eventPlayerJoined)
	{
		// Only register local create player events
		if (PhotonHelper.LocalPlayer == null || eventPlayerJoined.playerId != PhotonHelper.LocalPlayer.playerId) return;
		
		EventManager eventManager = EventManagerFactory.GetEventManager(PhotonHelper.LocalPlayer.playerId);
		// The spawn listener goes on the local player's own manager, which exists only once that
		// player has joined.
		eventManager.AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned);
	}
	
	private void OnEventRoundStart(EventRoundStart eventRoundStart)
	{
		// Clean up existing nades
		PhysicsNade[] nades = FindObjectsOfType(typeof(PhysicsNade)) as PhysicsNade[];
		foreach (PhysicsNade nade in nades)
		{
			Destroy(nade.gameObject);
		}
		
		// Clean up existing ragdolls
		Ragdoll[] ragdolls = FindObjectsOfType(typeof(Ragdoll)) as Ragdoll[];
		foreach (Ragdoll ragdoll in ragdolls)
		{
			Destroy(ragdoll.gameObject);
		}
	}
	
	private void OnEventPlayerSpawned(LocalEventPlayerSpawned localEventPlayerSpawned)
	{
		// Deactivates the welcome camera object and all of its children.
		cameraWelcomeGO.SetActiveRecursively(false);
	}
	
    /// <summary>
    /// Spawns wrap around by player index: with 3 SWAT spawns, index 4 gives 4 % 3 = 1, the second
    /// spawn. The team needs at least one spawn, or the modulo divides by zero.
    /// </summary>
    public static Transform GetSpawnForTeam(int playerId, int teamNumber)
    {
        int playerIndex = instance.guiScoreboard.GetPlayerTeamIndex(playerId, teamNumber);   // Use a zero based player index since it is also used for mod operations..
		int index = playerIndex % instance.teamSpawns[teamNumber].Count;
		
		Spawn spawn = instance.teamSpawns[teamNumber][index];
		return spawn.transform;
    }
}
