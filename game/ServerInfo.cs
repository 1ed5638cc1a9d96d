using UnityEngine;

/// <summary>
/// One game server from the server list (NPlay_ServerListResponse.data).
/// </summary>
public class ServerInfo
{
    public int id;
    public string name;
    // "host:port" of the Photon server.
    public string ip;
    // Arena internal name, for ArenaManager.GetArenaByName.
    public string arena;
    // A GameModeManager.GameMode name.
    public string game_mode;
    public int max_players;
    // 0 means no limit.
    public int ping_limit;
}
