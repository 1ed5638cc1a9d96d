/*
 * Component linking a player's container object back to its NetworkPlayer.
 */
using UnityEngine;

public class NetworkPlayerContainer : MonoBehaviour
{
    public NetworkPlayer networkPlayer;
}
