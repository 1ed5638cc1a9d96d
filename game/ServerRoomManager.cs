/*
 * Filters and orders the ServerRoomRow children under a UIGrid. Each UI callback updates one
 * filter field and calls Filter. Filter sorts the rows, activates those IsFiltered passes up to a
 * cap, deactivates the rest, sorts again and resets the draggable panel. OnSort copies the clicked
 * header's column and direction into ServerRoomRow's static fields, so every row sorts by the same
 * settings.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class ServerRoomManager : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
    public RoomDetailsWindow roomDetailsWindow;

    string serverNameFilter = string.Empty;
    string mapNameFilter = string.Empty;
    UIGrid ug;
    string serverLocationFilter = string.Empty;
    /// <summary>
    /// Any value other than -1 must equal a server's ping_limit exactly, so 0 keeps only servers
    /// whose limit is 0.
    /// </summary>
    int pingFilter = -1; //-1 is all 
    GameModeManager.GameMode gameModeFilter = GameModeManager.GameMode.None;
    bool emptyFilter, fullFilter;

    readonly int MAX_PLAYERS = 1;
    readonly int TOO_MANY_SERVERS_TO_DISPLAY = 200;
    
    void Awake()
    {
        ug = gameObject.GetComponent<UIGrid>();
    }

    /// <summary>
    /// Includes inactive rows. Each row is renamed to its sorted index padded to five digits, so 12
    /// becomes "00012" and name order follows sort order; unpadded, "12" would come before "9".
    /// </summary>
    void Sort()
    {
        ServerRoomRow[] serverRoomsRow = GetComponentsInChildren<ServerRoomRow>(true);
        System.Array.Sort(serverRoomsRow);
        for (int i = 0; i < serverRoomsRow.Length; ++i)
        {
            serverRoomsRow[i].gameObject.name = i.ToString().PadLeft(5, '0');
        }
        if (ug != null)
            ug.Reposition();
    }

    public void OnSort(bool b)
    {
        ServerRoomRow.sortMethod = UITableHeader.current.getColumnName;
        ServerRoomRow.sortDescending = UITableHeader.current.isInverted;
        Sort();
    }

    public void OnServerFilterChanged(string newServerString)
    {
        if (newServerString == "Server filter...")
            serverNameFilter = string.Empty;
        else
            serverNameFilter = newServerString; ;
        Filter();
    }

    void OnClickRoom(GameObject go)
    {
        roomDetailsWindow.OnClickRoom(go);
    }

    void OnDoubleClickRoom(GameObject go)
    {
        roomDetailsWindow.OnClickJoin(go);
    }

    void Filter()
    {
        // Sorting first means the capped rows kept visible are the earliest ones in the current
        // sort order.
        this.Sort();

        ServerRoomRow[] serverRoomsRow = GetComponentsInChildren<ServerRoomRow>(true);

        int numberOfServersDisplayed = 0;

        for (int i = 0; i < serverRoomsRow.Length; ++i)
        {
            //doing a loop like this makes it easier to add more filters!
            if (numberOfServersDisplayed > TOO_MANY_SERVERS_TO_DISPLAY)
            {
                // Once more than TOO_MANY_SERVERS_TO_DISPLAY rows are shown, each later row is
                // hidden even if it matches, so at most 201 stay active.
                serverRoomsRow[i].gameObject.SetActiveRecursively(false);
            }
            else if (IsFiltered(serverRoomsRow[i].serverRoom))
            {
                serverRoomsRow[i].gameObject.SetActiveRecursively(false);
            }
            else
            {
                serverRoomsRow[i].gameObject.SetActiveRecursively(true);
                ++numberOfServersDisplayed;
            }
        }

        this.Sort();

        //this is the only way to reposition! *blech*
        //you can't perform a second filter without doing this........
        draggablePanel.ResetPosition();
    }

    public void OnFilter(bool b)
    {
        Dictionary<string, int> filterTypes = new Dictionary<string, int>(2)
        {
            {"EmptyFilter",0},
            {"FullFilter",1},
        };

        // The filter kind is the checkbox name after its last underscore, so "Check_EmptyFilter"
        // sets emptyFilter. Any other suffix changes nothing but still refilters.
        string[] parts = UICheckbox.current.name.Split('_');
        string typeFilter = parts[parts.Length - 1];
        int val;
        if (filterTypes.TryGetValue(typeFilter, out val))
        {
            switch (val)
            {
                case 0:
                    emptyFilter = b;
                    break;
                case 1:
                    fullFilter = b;
                    break;
                default:
                    break;
            }
        }
        Filter();
    }

    public void OnLocationFilter(string newLocation)
    {
        // A location that matches no branch keeps the previous filter. IsFiltered compares the
        // chosen address with each server's ip string exactly.
        if (newLocation == "All locations")
        {
            serverLocationFilter = string.Empty;
        }
        else if (newLocation.Contains("Atlanta"))
        {
            serverLocationFilter = "gs.atlanta.gameservers.example:5050";
        }
        else if (newLocation.Contains("Chicago"))
        {
            serverLocationFilter = "gs.chicago.gameservers.example:5050";
        }
        else if (newLocation.Contains("Seattle"))
        {
            serverLocationFilter = "203.0.113.10:5050";
        }
        else if (newLocation.Contains("Amsterdam"))
        {
            serverLocationFilter = "203.0.113.11:5050";
        }
        Filter();
    }

    public void OnMapFilterChanged(string newMap)
    {
        if (newMap == "Map filter...")
            mapNameFilter = string.Empty;
        else
            mapNameFilter = newMap;
        Filter();
    }

    public void OnPingFilter(string newPing)
    {
        if (newPing == "All ping limits")
        {
            pingFilter = -1;
        }
        else if (newPing == "No ping limit")
        {
            pingFilter = 0;
        }
        else
        {
            // Any other text must be a whole number, or int.Parse throws FormatException.
            pingFilter = int.Parse(newPing);
        }
        Filter();
    }

    public void OnGameModeFilter(string newGameMode)
    {
        if (newGameMode == "All game modes")
        {
            gameModeFilter = GameModeManager.GameMode.None;
        }
        else
        {
            // The text must be an exact, case-sensitive GameMode name, or Enum.Parse throws.
            gameModeFilter = (GameModeManager.GameMode)System.Enum.Parse(typeof(GameModeManager.GameMode), newGameMode);
        }
        Filter();
    }

    /// <summary>
    /// Returns true to hide a room, and the first rule that matches decides. A room is hidden if it
    /// has no server info, if it is empty or exactly full while that filter is on, or if its arena
    /// is not ArenaFilter.currentArenaModel. It is also hidden on a game-mode mismatch, on a
    /// ping-limit mismatch, if its name lacks the filter text (case-insensitive), or on an ip
    /// mismatch.
    /// </summary>
    public bool IsFiltered(ServerRoom sr)
    {
        if (sr.serverInfo == null) {
            return true;
        } else if (emptyFilter && sr.playerCount == 0) {
            return true;
        } else if (fullFilter && sr.playerCount == sr.serverInfo.max_players) {
            return true;
        } else if (sr.GetArena() != ArenaFilter.currentArenaModel) {
            return true;
        } else if (gameModeFilter != GameModeManager.GameMode.None && sr.GetGameMode() != gameModeFilter) {
            return true;
        } else if (pingFilter != -1 && sr.serverInfo.ping_limit != pingFilter) {
            return true;
        } else if (serverNameFilter != string.Empty && !sr.serverInfo.name.ToUpper().Contains(serverNameFilter.ToUpper())) {
            return true;
        } else if (serverLocationFilter != string.Empty && sr.serverInfo.ip != serverLocationFilter) {
            return true;
        }
        return false;
    }
}
