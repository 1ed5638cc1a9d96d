/*
 * Draws one row of the server browser list, showing a ServerRoom in its child labels and taking
 * part in sorting and single selection. CompareTo sorts using the static sortMethod and
 * sortDescending, which every row shares. Clicking a row clears the highlight on all sibling rows
 * through a broadcast and then highlights itself. Awake caches the labels that NameLabels and the
 * click handlers rely on.
 */
using System;
using UnityEngine;

public class ServerRoomRow : MonoBehaviour, IComparable {
    public enum SortMethod {
        ServerName,
        PlayerCount,
        MapName,
        GameMode,
        PingLimit
    }

    /// <summary>
    /// Holds a SortMethod name as text; null or any other value makes every pair compare equal.
    /// </summary>
    public static string sortMethod = null;

    public static bool sortDescending = false;

    public ServerRoom serverRoom = new ServerRoom();

    private UILabel[] labels;

    public UISprite selectedSprite;

    void Awake() {
        labels = GetComponentsInChildren<UILabel>();
    }

    public void Initialize() {
    }

    private void DisableSelected() {
        foreach (UILabel label in labels) {
            label.effectStyle = UILabel.Effect.None;
        }

        selectedSprite.enabled = false;
    }

    private void OnClick() {
        // The broadcast reaches this row too, so its own highlight is cleared first and then set
        // again below.
        transform.parent.BroadcastMessage("DisableSelected", SendMessageOptions.DontRequireReceiver);

        selectedSprite.enabled = true;

        foreach (UILabel label in labels) {
            label.effectStyle = UILabel.Effect.Shadow;
        }
    }

    public int CompareTo(object a) {
        ServerRoomRow b = a as ServerRoomRow;

        // Anything that is not a row sorts before this one.
        if (b == null) {
            return 1;
        }

        int c = 0;
        if (sortMethod == ServerRoomRow.SortMethod.ServerName.ToString()) {
            c = serverRoom.serverInfo.name.CompareTo(b.serverRoom.serverInfo.name);
        }
        else if (sortMethod == ServerRoomRow.SortMethod.PlayerCount.ToString()) {
            c = serverRoom.playerCount.CompareTo(b.serverRoom.playerCount);
        }
        else if (sortMethod == ServerRoomRow.SortMethod.MapName.ToString()) {
            c = serverRoom.GetArena().name.CompareTo(b.serverRoom.GetArena().name);
        }
        else if (sortMethod == ServerRoomRow.SortMethod.GameMode.ToString()) {
            c = serverRoom.GetGameMode().ToString().CompareTo(b.serverRoom.GetGameMode().ToString());
        }
        else if (sortMethod == ServerRoomRow.SortMethod.PingLimit.ToString()) {
            c = serverRoom.serverInfo.ping_limit.CompareTo(b.serverRoom.serverInfo.ping_limit);
        }

        // Flipping the sign reverses the order for every sort method.
        if (sortDescending) {
            c *= -1;
        }

        return c;
    }

    public void NameLabels() {
        foreach (UILabel label in labels) {
            string name = label.transform.name;

            // Labels are matched by their GameObject names.
            if (name == "1_ServerName") {
                label.text = serverRoom.serverInfo.name;
            }
            else if (name == "2_PlayerCount") {
                if (serverRoom.hasPlayerCount) {
                    // The shown count is capped at max_players, so 14 players on a 12-slot server
                    // shows 12/12.
                    label.text = string.Format("{0}/{1}", Mathf.Min(serverRoom.serverInfo.max_players, serverRoom.playerCount), serverRoom.serverInfo.max_players);
                }
                else {
                    label.text = string.Format("- - /{0}", serverRoom.serverInfo.max_players);
                }
            }
            else if (name == "3_MapName") {
                label.text = serverRoom.GetArena().name;
            }
            else if (name == "4_GameMode") {
                label.text = GameModeManager.GetGameModeDisplayString(serverRoom.GetGameMode());
            }
            else if (name == "5_PingLimit") {
                label.text = (serverRoom.serverInfo.ping_limit == 0) ? "No Limit" : serverRoom.serverInfo.ping_limit.ToString();
            }
        }
    }
}
