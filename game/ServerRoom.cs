/*
 * Pairs a ServerInfo with a live player count and exposes the mode, arena, room name and location
 * label that the server list shows.
 */
using System;
using UnityEngine;

public class ServerRoom
{
    public ServerInfo serverInfo;
    public int playerCount = 0;
    /// <summary>
    /// Stays false until a player count has been obtained; rows then show dashes instead of a
    /// count.
    /// </summary>
    public bool hasPlayerCount = false;

    public GameModeManager.GameMode GetGameMode()
    {
        return (GameModeManager.GameMode)Enum.Parse(typeof(GameModeManager.GameMode), serverInfo.game_mode);
    }

    public ArenaModel GetArena()
    {
        return serverInfo.GetArena();
    }

    public string GetRoomNameNetwork()
    {
        return serverInfo.GetRoomNameNetwork();
    }

    public string GetServerLocation()
    {
        // Matches the exact host-and-port string against four known endpoints; any other address
        // gets the fallback label.
        if (serverInfo.ip == "gs.atlanta.gameservers.example:5050")
        {
            return "Atlanta/USA";
        }
        else if (serverInfo.ip == "gs.chicago.gameservers.example:5050")
        {
            return "Chicago/USA";
        }
        else if (serverInfo.ip == "203.0.113.10:5050")
        {
            return "Seattle/USA";
        }
        else if (serverInfo.ip == "203.0.113.11:5050")
        {
            return "Amsterdam/NL";
        }

        return "Unkown";
    }
}
