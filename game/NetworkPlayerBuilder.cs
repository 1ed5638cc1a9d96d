/*
 * Creates NetworkPlayer objects from a scene component. The static accessor uses the instance
 * stored in Awake, so that component must have awoken first. Each player gets a child GameObject
 * named "Player <id>" that carries a back-link component and the player's managers.
 */
using UnityEngine;

public class NetworkPlayerBuilder : MonoBehaviour
{
    private static NetworkPlayerBuilder instance;
    private void Awake()
    {
        instance = this;
    }
    public static NetworkPlayer GetNetworkPlayer(int id)
    {
        return instance.CreateNetworkPlayer(id);
    }

    private NetworkPlayer CreateNetworkPlayer(int id)
    {
        NetworkPlayer networkPlayer;
        networkPlayer = new NetworkPlayer();
        GameObject containerObject = new GameObject("Player " + id);
        containerObject.transform.parent = transform;
        NetworkPlayerContainer networkPlayerContainer = containerObject.AddComponent<NetworkPlayerContainer>();
        networkPlayerContainer.networkPlayer = networkPlayer;
        networkPlayer.containerTransform = containerObject.transform;
        networkPlayer.Init(id);
        // Registration happens before any manager is attached, so the cash manager is absent until
        // the final step.
        PhotonHelper.AddPlayer(networkPlayer);
        networkPlayer.SetWeaponManager(containerObject.AddComponent<WeaponManager>());
        networkPlayer.GetWeaponManager().Init(id);
        networkPlayer.SetAchievementManager(containerObject.AddComponent<AchievementManager>());
        networkPlayer.GetAchievementManager().Init(id);
        networkPlayer.SetCashManager(containerObject.AddComponent<CashManager>());
        networkPlayer.GetCashManager().Init(id);
        return networkPlayer;
    }
}
