/*
 * Spawns the in-scene body of a network player through a static method backed by the last instance
 * to run Awake. Right after Instantiate, BroadcastMessage("SetPlayerId") passes the player's id to
 * every component on the copy that has that method, before their Start runs. The copy is then
 * linked to the network player and named after it.
 */
using UnityEngine;
public class PhysicalPlayerBuilder : MonoBehaviour
{
	public Transform playerPrefab;

    private static PhysicalPlayerBuilder instance = null;

	void Awake()
	{
        instance = this;
	}
	
	public static Transform GetPhysicalPlayer(NetworkPlayer networkPlayer, Vector3 position, Quaternion rotation)
	{
        return instance.CreatePhysicalPlayer(networkPlayer, position, rotation) ;
	}

	private Transform CreatePhysicalPlayer(NetworkPlayer networkPlayer, Vector3 pos, Quaternion rot)
	{
		Transform physicalPlayer = null;

        physicalPlayer = Instantiate(playerPrefab, pos, rot) as Transform;
		physicalPlayer.BroadcastMessage("SetPlayerId", networkPlayer.playerId);

		networkPlayer.physicalPlayer = physicalPlayer;

		physicalPlayer.gameObject.name = "[" + networkPlayer.playerName + "]";

		return physicalPlayer;
	}
	
	private bool IsRemotePlayer(NetworkPlayer networkPlayer)
	{
		return !(networkPlayer == PhotonHelper.LocalPlayer);
	}
}
