/*
 * Holds one player's identity, clan and picture data as a component on its own GameObject.
 * CreateLocalPlayer fills it from Globals, PlayerPrefs and the network layer, while
 * CreateNetworkPlayer copies an incoming EventPlayerInfo. The clan tag and the clan name without
 * its tag are derived from clanTitle on first use and cached. The download coroutines load
 * pictures into textures and raise an avatar-loaded event; they only run when started with
 * StartCoroutine.
 */
using System.Collections;
using UnityEngine;

public class PlayerModel : MonoBehaviour {
    private string nickname;
    private bool isRegistered = false;
    private Texture2D avatarTexture = null;
    /// <summary>
    /// Set only by CreateLocalPlayer; it gates SetNickname's writes to Globals and PlayerPrefs.
    /// </summary>
    private bool isLocalPlayer;
    private int playerId;
    private Texture2D clanPhotoTexture = null;

    private BrandManager.PlayerDomain playerDomain = BrandManager.PlayerDomain.Uninitialized;

    private string avatarUrl = string.Empty;

    /// <summary>
    /// -1 means no clan, and GetClanTag then returns an empty tag.
    /// </summary>
    private int clanId = -1;
    private string clanTitle = string.Empty;
    private string clanPhotoUrl = string.Empty;

    /// <summary>
    /// null means not yet derived; GetClanTag and GetClanWithoutTag fill these once and reuse them
    /// afterwards.
    /// </summary>
    private string clanTag = null;
    private string clanNameWithoutTag = null;

    private static readonly string baseUrl = "http://www.playerservice.example";

    public static bool HasLocalSavedProfile() {
        return PlayerPrefs.HasKey("PlayerModel.nickname");
    }

    public static PlayerModel CreateLocalPlayer(Transform parent)
    {
        // A first run gets a guest name such as Shooter417; Unity's integer Random.Range excludes
        // 999, so the suffix runs from 100 to 998.
        if (!HasLocalSavedProfile())
        {
            string randomNickname = "Shooter" + Random.Range(100, 999);

            PlayerPrefs.SetString("PlayerModel.nickname", randomNickname);
        }

        // Registered players keep the nickname already in Globals; guests take the saved one.
        if (!Globals.isRegistered)
        {
            Globals.nickname = PlayerPrefs.GetString("PlayerModel.nickname");
        }

        GameObject playerObject = new GameObject("PlayerModel-Local-" + Globals.nickname);

        playerObject.transform.parent = parent;
        playerObject.transform.localPosition = Vector3.zero;
        playerObject.transform.localRotation = Quaternion.identity;

        PlayerModel player = playerObject.AddComponent<PlayerModel>();

        player.isLocalPlayer = true;

        player.nickname = Globals.nickname;
        player.playerDomain = BrandManager.GetPlayerDomain();
        player.avatarUrl = Globals.avatarUrl;
        player.isRegistered = Globals.isRegistered;
        player.playerId = PhotonHelper.LocalPlayerId;

        if (Globals.MyClan != null)
        {
            player.clanId = Globals.MyClan.id;
            player.clanTitle = Globals.MyClan.title;
            player.clanPhotoUrl = Globals.MyClan.photoUrl;
        }

        return player;
    }

    /// <summary>
    /// Network players take name, domain, id, avatar URL, registration and clan from the event.
    /// </summary>
    public static PlayerModel CreateNetworkPlayer(Transform parent, EventPlayerInfo info) {
        GameObject playerObject = new GameObject("PlayerModel-Net-" + info.name);

        playerObject.transform.parent = parent;
        playerObject.transform.localPosition = Vector3.zero;
        playerObject.transform.localRotation = Quaternion.identity;

        PlayerModel player = playerObject.AddComponent<PlayerModel>();

        player.nickname = info.name;
        player.playerDomain = info.playerDomain;
        player.avatarUrl = info.avatarUrl;
        player.isRegistered = info.isRegistered;
        player.playerId = info.playerId;
        player.clanId = info.clanId;
        player.clanTitle = info.clanTitle;
        player.clanPhotoUrl = info.clanPhotoUrl;

        return player;
    }
    
    void Start() {
    }

    public Texture2D GetAvatarTexture() {
        return avatarTexture;
    }

    public Texture2D GetClanPhotoTexture() {
        return clanPhotoTexture;
    }

    public string GetClanTitle() {
        return clanTitle;
    }

    public int GetClanId() {
        return clanId;
    }

    public bool GetIsRegistered() {
        return isRegistered;
    }

    public string GetNickname() {
        return nickname;
    }

    /// <summary>
    /// Takes a bracketed prefix of clanTitle as the tag, brackets included. Example: for "[ABC]
    /// Wolves" the opening '[' pairs with ']', found at index 4, so the tag is the 5 characters
    /// "[ABC]". No clan, a title of one character, a missing closing mark, or a tag over 10
    /// characters gives an empty tag.
    /// </summary>
    public string GetClanTag() {
        string punctuationBegins = "[|{-:_(";
        string punctuationEnds =   "]|}-:_)";

        if (clanTag == null) {
            clanTag = string.Empty;

            if (clanId != -1 && clanTitle.Length > 1) {
                if (punctuationBegins.Contains(clanTitle[0].ToString())) {
                    char punctuationBegin = clanTitle[0];
                    // Both strings line up position by position, so the opening mark's index picks
                    // its closing partner; '|', '-', ':' and '_' close with themselves.
                    char punctuationEnd = punctuationEnds[punctuationBegins.IndexOf(punctuationBegin)];

                    int clanTagIndexBegin = 0;
                    // Searching from index 1 keeps a self-closing mark such as '|' from matching
                    // the opening character itself.
                    int clanTagIndexEnd   = clanTitle.IndexOf(punctuationEnd, 1);

                    if ((
                            clanTagIndexBegin >= 0) && 
                            (clanTagIndexEnd >= 0) && 
                            (clanTagIndexBegin < clanTagIndexEnd
                        )) {
                        clanTag = clanTitle.Substring(clanTagIndexBegin, (clanTagIndexEnd - clanTagIndexBegin + 1));
                    }
                }

                if (clanTag.Length > 10) {
                    clanTag = string.Empty;
                }
            }
        }

        return clanTag;
    }

    /// <summary>
    /// Removes every occurrence of the tag and trims, so "[ABC] Wolves" becomes "Wolves"; with no
    /// tag the full title is kept. The result is cached on the first call.
    /// </summary>
    public string GetClanWithoutTag() {
        if (clanNameWithoutTag == null) {
            clanNameWithoutTag = clanTitle;

            if (GetClanTag() != string.Empty) {
                clanNameWithoutTag = clanTitle.Replace(GetClanTag(), string.Empty).Trim();
            }
        }

        return clanNameWithoutTag;
    }
    
    /// <summary>
    /// Gives, for example, "[ABC] Shooter417"; a player without a tag gets the bare nickname.
    /// </summary>
    public string GetNicknameWithClanTag() {
        if (GetClanTag() != string.Empty) {
            return GetClanTag() + " " + nickname;
        }

        return nickname;
    }
    
    public void SetNickname(string newNickname, bool registered) {
        nickname = newNickname;
        isRegistered = registered;

        if (isLocalPlayer) {
            Globals.nickname = nickname;

            // Only guest names are saved to PlayerPrefs, so the stored profile keeps the last
            // guest name.
            if (!registered) {
                PlayerPrefs.SetString("PlayerModel.nickname", nickname);
            }
        }
    }
    
    /// <summary>
    /// Fetches only paths that start with /public/ and contain no ".."; any other path ends the
    /// coroutine without a request. On success the texture is stored and an avatar-loaded event is
    /// raised for playerId; on failure the error is logged. The request is disposed in both cases.
    /// </summary>
    IEnumerator DownloadAvatar() {
        if (avatarUrl.StartsWith("/public/") && !avatarUrl.Contains("..")) {
            var www = new WWW(baseUrl + avatarUrl);
            yield return www;

            if (www.error == null) {
                avatarTexture = www.texture;

                new LocalEventAvatarLoaded(playerId);
            }
            else {
                Debug.LogError("LoadAvatar Error: " + www.error);
            }

            www.Dispose();
        }
    }
    
    /// <summary>
    /// Follows the same rules as DownloadAvatar but fills clanPhotoTexture, and raises the same
    /// avatar-loaded event.
    /// </summary>
    IEnumerator DownloadClanPhoto() {
        if (clanPhotoUrl.StartsWith("/public/") && !clanPhotoUrl.Contains("..")) {
            var www = new WWW(baseUrl + clanPhotoUrl);
            yield return www;

            if (www.error == null) {
                clanPhotoTexture = www.texture;

                new LocalEventAvatarLoaded(playerId);
            }
            else {
                Debug.LogError("LoadAvatar Error: " + www.error);
            }

            www.Dispose();
        }
    }
}
