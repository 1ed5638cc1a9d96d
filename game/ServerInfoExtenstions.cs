/*
 * Derives the game mode, arena, network room name and ban preference key from a ServerInfo.
 */
using UnityEngine;

public static class ServerInfoExtenstions
{
    public static GameModeManager.GameMode GetGameMode(this ServerInfo serverInfo)
    {
        // Enum.Parse throws if game_mode is not a GameMode name.
        return (GameModeManager.GameMode)System.Enum.Parse(typeof(GameModeManager.GameMode), serverInfo.game_mode);
    }

    public static ArenaModel GetArena(this ServerInfo serverInfo)
    {
        return ArenaManager.GetArenaByName(serverInfo.arena);
    }

    public static string GetRoomNameNetwork(this ServerInfo serverInfo)
    {
        // For example, prefix R, mode Deathmatch, id 7 and arena Docks give R_Deathmatch_7_Docks.
        return Globals.roomNamePrefix + "_" + serverInfo.game_mode + "_" + serverInfo.id + "_" + serverInfo.arena;
    }

    public static string GetBanPlayerPrefString(this ServerInfo serverInfo)
    {
        return "ban_" + GetRoomNameNetwork(serverInfo);
    }
}
