/*
 * Holds the shared client state for a Photon session in static fields: the peer, the local actor
 * id and player, the table of players keyed by actor id, and the master player derived from that
 * table. PhotonClient sets the peer and id and fills the table as connection events arrive, while
 * other code reads from it. Each add or remove recomputes the master player.
 */
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using Hashtable = System.Collections.Hashtable;
 
public class PhotonHelper
{

    public static NetworkPlayer LocalPlayer = null;
    public static NetworkPlayer MasterPlayer = null;
    /// <summary>
    /// Stays -1 until the Join response sets the local actor number; AddPlayer compares against it
    /// to pick out the local player.
    /// </summary>
    public static int LocalPlayerId = -1;
    // Placeholder for a player no longer in the list (ScoreboardRecord).
    public static NetworkPlayer emptyPlayer = new NetworkPlayer();
    /// <summary>
    /// GetPlayers returns this same dictionary, so changes made through it change the table itself.
    /// </summary>
    private static Dictionary<int, NetworkPlayer> players = new Dictionary<int, NetworkPlayer>();
    public static LitePeer peer = null;
    private static long lastServerTimestamp = 0; // Fake while connecting to server, real value obtained when connecting!
 
    // Properties
    public static bool HasLocalPlayer
    {
        get { return PhotonHelper.LocalPlayer != null; }
    }


    public static void Init(LitePeer litePeer)
    {
        peer = litePeer;
    }

    public static int GetPing()
    {
        // Reported as 100 until a peer is set.
        int ping = 100;

        if (peer != null)
        {
            ping = peer.RoundTripTime;
        }

        return ping;
    }

    public static long GetServerTimestamp()
    {
        // If server time has dropped below the last value returned, the stored value is kept and
        // the current time plus 2000 ms is returned. Example: stored 50000 and server now at 49900
        // gives 51900.
        if (lastServerTimestamp > peer.ServerTimeInMilliSeconds)
        {
            // Estimate to remove spikes in client side timer allowing player to outpace the 10 fps rate
            return peer.ServerTimeInMilliSeconds + 2000;
        }

        lastServerTimestamp = peer.ServerTimeInMilliSeconds;
        return lastServerTimestamp;
    }

    public static NetworkPlayer GetPlayer(int playerId)
    {
        if (players.ContainsKey(playerId))
        {
            return players[playerId];
        }

        return null;
    }
    
    public static NetworkPlayer GetMasterPlayer()
    {
        return MasterPlayer;
    }

    public static bool IsMasterPlayer()
    {
        // The local player counts as master only after it has sent its info.
        return LocalPlayer != null && LocalPlayer.hasSentInfo && MasterPlayer == LocalPlayer;
    }

    public static void CalculateMasterPlayer()
    {
        // Picks the active player with the lowest actor id, or null when none is active. Example:
        // ids 4, 2 and 9 with 2 inactive give 4.
        MasterPlayer = null;

        foreach (var networkPlayer in players.Values)
        {
            if (networkPlayer.IsInactive)
                continue;
            if (MasterPlayer == null)
            {
                MasterPlayer = networkPlayer;
                continue;
            }

            if (networkPlayer.playerId < MasterPlayer.playerId)
            {
                MasterPlayer = networkPlayer;
            }
        }
    }

    public static Dictionary<int, NetworkPlayer> GetPlayers()
    {
        return players;
    }

    public static void AddPlayer(NetworkPlayer player)
    {
        // Dictionary.Add throws on an id already present, so callers must check the table first.
        players.Add(player.playerId, player);

        if (player.playerId == LocalPlayerId)
        {
            LocalPlayer = player;
        }

        CalculateMasterPlayer();
    }

    public static void RemovePlayer(NetworkPlayer player)
    {
        players.Remove(player.playerId);
        CalculateMasterPlayer();
    }

    public static void ClearPlayers()
    {
        // LocalPlayer and LocalPlayerId keep their values.
        players.Clear();
        MasterPlayer = null;
    }

    private static string NeutronEventToString(Hashtable properties)
    {
        string result = string.Empty;

        if (properties == null)
        {
            return result;
        }

        // custom data - you can adapt this to access other fixed types and custom Types and Arrays / Lists / Dictionaries
        foreach (object key in properties.Keys)
        {
            // Each pair is appended as (key type)key=(value type)value with no separator, so a
            // string key hp holding int 5 gives (System.String)hp=(System.Int32)5; a null table
            // gives an empty string.
            result = string.Concat(new object[] { result, "(", key.GetType(), ")", key, "=(", properties[key].GetType(), ")", properties[key] });
        }

        return result;
    }
}
