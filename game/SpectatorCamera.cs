/*
 * Lets the player watch others. The view opens on a non-master player's first team join, or when
 * the death camera hands over, and follows the chosen player's Spectator point. Fire1 and Fire2
 * step to the next or previous living player across the SWAT and Militia scoreboard lists. Each
 * target change, and the reset on spawn, raises a spectate-changed event. Spawn and match end hide
 * the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpectatorCamera : MonoBehaviour
{
	public Transform cameraGO;
	public GuiScoreboardTab guiScoreboardTab;

	private Transform currentTarget;
	/// <summary>
	/// -1 means no player is being watched.
	/// </summary>
	private int currentPlayerId = -1;
	private bool first = true;

    void Start()
    {
		gameObject.SetActiveRecursively(false);
        cameraGO.camera.enabled = true;
        cameraGO.GetComponent<AudioListener>().enabled = true;

		EventManagerFactory.GetEventManager().AddListener<EventMatchOver>(OnEventMatchOver);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<EventJoinTeam>(OnEventJoinTeam);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<EventDeath>(OnEventDeath);
		
		// Starts at the pose of a sibling named ChooseTeamCamera, if there is one.
		foreach( Transform child in transform.parent )
		{
			if( child.name == "ChooseTeamCamera" )
			{
				transform.position = child.position;
				transform.rotation = child.rotation;
				break;
			}
		}
    }
	
	public void Activate()
	{
		// Already showing, so the current target is kept.
		if( gameObject.active )
			return;

		gameObject.SetActiveRecursively(true);
		SetupNewTarget();
	}
	
	void OnEventJoinTeam(EventJoinTeam eventData)
	{
		// Only the first team join of a non-master player opens the spectator view.
		if( PhotonHelper.IsMasterPlayer() )
			return;
	
		if( !first )
			return;
		first = false;

		Activate();
	}
	
	void OnEventPlayerSpawned(LocalEventPlayerSpawned eventData)
	{
		gameObject.SetActiveRecursively(false);
		currentPlayerId = -1;
		new LocalEventSpectateChanged(PhotonHelper.LocalPlayerId, currentPlayerId);
	}

	void OnEventMatchOver(EventMatchOver eventData)
	{
		gameObject.SetActiveRecursively(false);
	}
	
	void OnEventDeath(EventDeath eventData)
	{
		// Death switches the target to the killer, which is the player itself after a self-kill.
		this.currentPlayerId = eventData.attackerId;
		SetupNewTarget();
	}

	void Update()
	{
        if (CustomInput.GetKeyDown(CustomInput.Action.Fire1))
		{
			DoChooseNextTarget(false);
		}
		if(CustomInput.GetKeyDown(CustomInput.Action.Fire2))
		{
			DoChooseNextTarget(true);
		}
	}
	
	// Asign the currentTargetId to the next living player (if one exists)
	private void DoChooseNextTarget(bool previous)
	{
		// SWAT is walked in reverse order and Militia forward, so the previous and next buttons
		// turn opposite ways on each list.
		List<int> swatPlayerIds = guiScoreboardTab.GetTeamPlayerIds((int)GameLogicTeam.Team.SWAT);
		List<int> militiaPlayerIds = guiScoreboardTab.GetTeamPlayerIds((int)GameLogicTeam.Team.Militia);

		int foundPlayerId = -1;
		// Example: SWAT is [3, 5, 8] and 5 is being watched. Fire1 walks the reversed list [8, 5,
		// 3] and picks 3 if alive. If no later player lives, it takes the first living Militia
		// player. If the current id is on neither list, it falls back to the last living SWAT
		// player, then the first living Militia player.
		if (swatPlayerIds.Contains(currentPlayerId))
		{
			foundPlayerId = FindNextLivingPlayer(swatPlayerIds, currentPlayerId, (previous) ? 1 : -1);
			if (foundPlayerId == -1)
				foundPlayerId = FindFirstLivingPlayer(militiaPlayerIds, (previous) ? -1 : 1);
		}
		else if (militiaPlayerIds.Contains(currentPlayerId))
		{
			foundPlayerId = FindNextLivingPlayer(militiaPlayerIds, currentPlayerId, (previous) ? -1 : 1);
			if (foundPlayerId == -1)
				foundPlayerId = FindFirstLivingPlayer(swatPlayerIds, (previous) ? 1 : -1);
		}
		if (foundPlayerId == -1)
			foundPlayerId = FindFirstLivingPlayer(swatPlayerIds, -1);
		if (foundPlayerId == -1)
			foundPlayerId = FindFirstLivingPlayer(militiaPlayerIds, 1);
		if (foundPlayerId == -1)
		{
			Debug.LogError("Trying to specate, but there are no players.");
			return;
		}

		currentPlayerId = foundPlayerId;
		SetupNewTarget();
	}

	private void SetupNewTarget()
	{
        // An id with no player, such as -1, leaves the camera and target unchanged.
        NetworkPlayer p = PhotonHelper.GetPlayer(currentPlayerId);
        if (p == null)
        {
            return;
        }

		currentTarget = p.physicalPlayer;
		if(currentTarget)
		{
			transform.rotation = Quaternion.identity;
			// Rotation is reset first, then children receive the target's Spectator anchor through
			// SetTarget.
			BroadcastMessage("SetTarget", currentTarget.Find("CameraPositions/Spectator"));
			cameraGO.camera.enabled = true;
			cameraGO.GetComponent<AudioListener>().enabled = true;

			new LocalEventSpectateChanged(PhotonHelper.LocalPlayerId, currentPlayerId);
		}
	}

	/// <summary>
	/// Returns the first living player after startId, walking backward for direction -1. It does
	/// not wrap around, and returns -1 if startId is not listed or no later player lives. Reversing
	/// works on a copy, so the caller's list is unchanged.
	/// </summary>
	protected int FindNextLivingPlayer(List<int> players, int startId, int direction)
	{
		int result = -1;

		if (direction == -1)
		{
			players = new List<int>(players);
			players.Reverse();
			direction = 1;
		}
		bool ignore = false;
		for (int i = 0; i < players.Count; i++)
		{
			if (!ignore)
			{
				if (players[i] == startId)
					ignore = true;
			}
			else
			{
				NetworkPlayer p = PhotonHelper.GetPlayer(players[i]);
                if (p != null && p.IsAlive)
				{
					result = players[i];
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first living player from the front, or from the back for direction -1, or -1
	/// when none lives.
	/// </summary>
	protected int FindFirstLivingPlayer(List<int> players, int direction)
	{
		int result = -1;

		if (direction == -1)
		{
			players = new List<int>(players);
			players.Reverse();
			direction = 1;
		}
		for (int i = 0; i < players.Count; i++)
        {
			NetworkPlayer p = PhotonHelper.GetPlayer(players[i]);
            if (p != null && p.IsAlive)
			{
				result = players[i];
				break;
			}
		}
		return result;
	}

}
