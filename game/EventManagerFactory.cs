/*
 * Hands out event managers: one global manager, one per player id created on first request, and
 * one fixed manager for the local player. LocalEvent dispatches each event to its player's manager
 * and then to the global one. Reset clears listeners and forgets the per-player map.
 */
using UnityEngine;
using System.Collections.Generic;

//
// EventManagerFactory
// 
// Creates event managers and keeps them per player
//
public class EventManagerFactory
{
    private static EventManager eventManager = new EventManager();

    private static Dictionary<int, EventManager> playerEventManagers = new Dictionary<int, EventManager>();

    private static EventManager localPlayerEventManager = new EventManager();

	public static EventManager GetEventManager()
	{
        return eventManager;
	}

    public static EventManager GetEventManager(int playerId)
    {
        if (playerEventManagers.ContainsKey(playerId) == false)
        {
            //create if it doesn't exist
            if(PhotonHelper.LocalPlayerId == playerId)
            {
                // The local id maps to the same object GetLocalPlayerEventManager returns, so
                // listeners added through either one are shared.
                playerEventManagers.Add(playerId, localPlayerEventManager);
            }
            else
            {
                playerEventManagers.Add(playerId, new EventManager());
            }
        }

        return playerEventManagers[playerId];
    }

    public static void Reset()
    {
        //reset the global event manager
        eventManager.Reset();

        //reset the player event managers
        foreach (int playerId in playerEventManagers.Keys)
        {
            playerEventManagers[playerId].Reset();
        }

        // After clearing, a later request builds a fresh manager for a remote id. The local
        // manager is reused, and it was reset above only if it had been registered in the map.
        playerEventManagers.Clear();
    }

    public static EventManager GetLocalPlayerEventManager()
    {
        return localPlayerEventManager;
    }
}
