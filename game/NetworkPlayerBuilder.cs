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
        GameObject gameObject = new GameObject("Player " + id);
        gameObject.transform.parent = transform;
        NetworkPlayerContainer networkPlayerContainer = gameObject.AddComponent<NetworkPlayerContainer>();
        networkPlayerContainer.networkPlayer = networkPlayer;
        networkPlayer.containerTransform = gameObject.transform;
        networkPlayer.Init(id);
        PhotonHelper.AddPlayer(networkPlayer);
        networkPlayer.SetWeaponManager(gameObject.AddComponent<WeaponManager>());
        networkPlayer.GetWeaponManager().Init(id);
        networkPlayer.SetAchievementManager(gameObject.AddComponent<AchievementManager>());
        networkPlayer.GetAchievementManager().Init(id);
        networkPlayer.SetCashManager(gameObject.AddComponent<CashManager>());
        networkPlayer.GetCashManager().Init(id);
        return networkPlayer;
    }
}
