/*
 * Decides whether an incoming network event is accepted. IsValid rejects null events and events
 * from inactive senders and runs the rate check on the rest. It then applies the first matching
 * type rule: chat silencing, damage only from living senders, death reports, grenade limits, round
 * events only from the master, and player info only about the sender itself. Other types pass.
 * Several checks update counters on the sender's NetworkPlayer as they run.
 */
using UnityEngine;

public class PhotonCache
{
    public static bool IsValid(NetworkEvent networkEvent)
    {
        if (networkEvent == null)
            return false;
        NetworkPlayer player = PhotonHelper.GetPlayer(networkEvent.playerId);
        if (player.IsInactive)
            return false;
        if(isSpam(player))
            return false;
        if (networkEvent is EventChatMessage)
            return !isChatSilenced(player, networkEvent as EventChatMessage);
        if (networkEvent is EventPlayerDamage)
            return playerDamageValid(player, networkEvent as EventPlayerDamage);
        if(networkEvent is EventDeath)
            return playerDeathValid(player, networkEvent as EventDeath);        
        if(networkEvent is EventSpawnPhysicsNade)
            return physicsNadeSpawnerValid(player, networkEvent as EventSpawnPhysicsNade);
        if(networkEvent is EventRoundOver || networkEvent is EventRoundStart || networkEvent is EventRoundStatus || networkEvent is EventRoundWaiting)
            return roundValid(player);
        if(networkEvent is EventPlayerInfo)
            return playerInfoValid(player, networkEvent as EventPlayerInfo);
        return true;
    }

    static private bool isSpam(NetworkPlayer player)
    {
        // Counts every event that reaches here but judges only once the window has expired: that
        // event fails if more than 100 were counted, and a new one-second window starts. The reset
        // time starts at 0, so an early event opens the first window.
        player.eventCount++;
        if (player.eventCountResetTime < Time.time)
        {
            bool spam = player.eventCount > 100;
            player.eventCountResetTime = Time.time + 1;
            player.eventCount = 0;
            return spam;
        }
        return false;
    }


    /*
     * chatEvent is Not Valid if silenced
     */
    static private bool isChatSilenced(NetworkPlayer player, EventChatMessage message)
    {
        if (player.teamId == -1)
            return true;
        if (Time.time - player.joinTime < 10f)
            return true;
        // Only accepted chat stamps lastChatTime; for example, a message at 21.0 after one at 20.0
        // is refused, since 20.0 > 19.5.
        if (player.lastChatTime > Time.time - 1.5f)
            return true;
        player.lastChatTime = Time.time;
        return false;
    }

    /*
     * playerDamageEvent is Not Valid if player not spawned
     */
    static private bool playerDamageValid(NetworkPlayer player, EventPlayerDamage damage)
    {
        // Both tests come down to the sender being alive.
        if (!player.IsAlive && player.deaths == 0)
            return false;
        if (!player.IsAlive)
            return false;
        return true;
    }

    /*
     * deathEvent is Not Valid if another player reports the local player's death
     */
    static private bool playerDeathValid(NetworkPlayer player, EventDeath death)
    {
        if (death.victimId == PhotonHelper.LocalPlayerId && death.playerId != PhotonHelper.LocalPlayerId)
            return false;
        return true;
    }

    /*
	 * spawnPhysicsNade is Not Valid once a player spawned more nades than rounds started plus one
	 */
    static private bool physicsNadeSpawnerValid(NetworkPlayer player, EventSpawnPhysicsNade spawnNade)
    {
        // The count rises even on rejection; with roundCount 2, three spawns pass and the fourth
        // fails.
        player.nadeSpawnCount++;
        if (player.nadeSpawnCount > player.roundCount + 1)
            return false;
        return true;
    }

    /*
    *   round Not Valid if not sent by the master player
    */
    static private bool roundValid(NetworkPlayer player)
    {
        if (player.playerId != PhotonHelper.MasterPlayer.playerId)
            return false;
        return true;
    }

    /*
    *   playerInfoValid Not Valid if sent for another player
    */
    static private bool playerInfoValid(NetworkPlayer player, EventPlayerInfo info)
    {
        if (player.playerId != info.playerId)
            return false;
        return true;
    }
}
