/*
 * Shows the details of a server room row the player clicks and drives joining it. Start builds a
 * key/value label table, OnClickRoom fills the values and the arena preview, and Update rewrites
 * the join button label each frame from the download progress and the join state. OnClickJoin
 * gates the join and starts a coroutine that requests a refresh, waits for it, rechecks capacity,
 * then writes the connection settings to statics and loads the arena level after a one-second
 * fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomDetailsWindow : MonoBehaviour
{			
	public UITexture arenaPreviewImage;
	public UISlider arenaProgressSlider;
	public UITable table;
	public UIFont font;
	public UILabel roomName;
	public UILabel joinButtonLabel;
	
	public GameObject invalidPasswordGroup, passwordGroup;
	
	/// <summary>
	/// Both labels of a pair share this three-digit prefix, e.g. the third key, "Game Mode:", makes
	/// "002_Key" and "002_Value".
	/// </summary>
	private int rowCount = 0;
	private ServerRoomRow selectedServerRoomRow;
	/// <summary>
	/// True from an accepted join click until the coroutine exits or is stopped; it blocks further
	/// join clicks.
	/// </summary>
	private bool connecting = false;
	/// <summary>
	/// Nothing here clears this, so once set, StopConnecting no longer cancels coroutines and the
	/// pending level load survives later room clicks.
	/// </summary>
	private bool loadingLevel;
	private Material previewMaterial;
	
	/// <summary>
	/// Set when a stored ban is still active; reset on each room selection.
	/// </summary>
	private bool kicked = false;
	private bool passwordEntered = false;
	private string roomEnteredPassword = string.Empty;
	private UIInput passwordInputLabel;
	private Dictionary<string, UILabel> keyValueLabelDictionary = new Dictionary<string, UILabel>();
	
	private void Start()
	{
		// These keys must match the strings passed to SetValue exactly, because SetValue indexes
		// the dictionary directly and throws on an unknown key.
		AddKey("Map:");
		AddKey("Players:");
		AddKey("Game Mode:");
		AddKey("Ping Limit:");
		AddKey("Location:");
		
		roomName.text = string.Empty;

		passwordInputLabel = passwordGroup.GetComponent<UIInput>();
		passwordInputLabel.text = string.Empty;
		
		StartCoroutine(Reposition());
	}
	
	/// <summary>
	/// Hides the whole window, then reactivates only the root, so the children stay hidden while
	/// Update keeps running; the null selection makes Update return early and the next OnClickRoom
	/// reactivate the children.
	/// </summary>
	public void OnClear()
	{
		passwordGroup.SetActive(false);
		gameObject.SetActiveRecursively(false);
		
		gameObject.active = true;
		selectedServerRoomRow = null;
	}
	
	private void StopConnecting()
	{
		// Once the level is loading, stopping coroutines would cancel FadeOutCoroutine, so the
		// level would never load.
		if(loadingLevel)
		{
			return;
		}
		
		StopAllCoroutines();
		connecting = false;
	}
	
	public void OnClickRoom(GameObject roomObject)
	{
		StopConnecting();
		if(selectedServerRoomRow == null)
		{
			gameObject.SetActiveRecursively(true);
		}
		
		selectedServerRoomRow = roomObject.GetComponent<ServerRoomRow>();
		
		roomName.text = selectedServerRoomRow.serverRoom.serverInfo.name;
		
		SetValue("Map:", selectedServerRoomRow.serverRoom.GetArena().name);
		// The count is clamped, e.g. 14 reported players with a maximum of 12 shows "12/12".
		SetValue("Players:", Mathf.Min(selectedServerRoomRow.serverRoom.playerCount,
				selectedServerRoomRow.serverRoom.serverInfo.max_players) + "/" + selectedServerRoomRow.serverRoom.serverInfo.max_players);

		SetValue("Game Mode:", GameModeManager.GetGameModeDisplayString(selectedServerRoomRow.serverRoom.GetGameMode()));
		
		string pingLimitString = selectedServerRoomRow.serverRoom.serverInfo.ping_limit+"";
		// A limit of zero means none, so it is shown as "No Limit".
		if (pingLimitString == "0")
		{
			pingLimitString = "No Limit";
		}
		
		SetValue("Ping Limit:", pingLimitString);
		SetValue("Location:", selectedServerRoomRow.serverRoom.GetServerLocation());
		
		// A fresh material per selection keeps the preview texture change off the shared material;
		// the previous selection's copy is destroyed.
		Material newMaterial = new Material(arenaPreviewImage.material);
		newMaterial.mainTexture = selectedServerRoomRow.serverRoom.GetArena().preview;
		if(previewMaterial != null)
			Destroy(previewMaterial);
		arenaPreviewImage.material = previewMaterial = newMaterial;
		
		// The ban is checked again on the next join click.
		kicked = false;
		table.gameObject.SetActiveRecursively(true);
		passwordGroup.SetActive(false);
	}
	
	public void OnClickJoin(GameObject uiButton)
	{
		if(selectedServerRoomRow == null || connecting)
		{
			return;
		}
		
		// Without a known player count, capacity cannot be judged; Update shows "Refreshing..."
		// meanwhile.
		if (!selectedServerRoomRow.serverRoom.hasPlayerCount)
		{
			return;
		}
		
		// is room full
		if(selectedServerRoomRow.serverRoom.playerCount >= selectedServerRoomRow.serverRoom.serverInfo.max_players)
		{
			return;
		}
		
		// The shared levels count too: the label reads "Downloading..." until the progress is one.
		if (!ArenaManager.CanStreamedLevelBeLoaded(selectedServerRoomRow.serverRoom.GetArena())
			|| ArenaManager.GetStreamProgressForArena(selectedServerRoomRow.serverRoom.GetArena()) < 1)
		{
			return;
		}
		
		// The coroutine still starts; it sees kicked, clears connecting and exits, and Update then
		// shows "Kicked".
		if(CheckIfBanned(selectedServerRoomRow.serverRoom.serverInfo))
		{
			kicked = true;
		}
		
		connecting = true;		
		StartCoroutine(JoinServerRoomCoroutine());
	}
	
	/// <summary>
	/// The per-server PlayerPrefs string holds a ban expiry; an empty value means no ban, an
	/// unparsable or expired one is deleted and returns false, and true is returned while UTC now
	/// is at or before the expiry.
	/// </summary>
	private bool CheckIfBanned(ServerInfo roomInfo)
	{
		string banPlaterPrefString = PlayerPrefs.GetString(ServerInfoExtenstions.GetBanPlayerPrefString(roomInfo), string.Empty);
		if(banPlaterPrefString == string.Empty)
		{
			return false;
		}

		System.DateTime banTill = System.DateTime.UtcNow;
		if (!System.DateTime.TryParse(banPlaterPrefString, out banTill))
		{
			PlayerPrefs.DeleteKey(ServerInfoExtenstions.GetBanPlayerPrefString(roomInfo));
			return false;
		}

			
		if(System.DateTime.UtcNow <= banTill)
		{
			return true;
		}
		
		PlayerPrefs.DeleteKey(ServerInfoExtenstions.GetBanPlayerPrefString(roomInfo));
		return false;
	}
	
	public void OnPasswordEntered()
	{
		// UIInput.current is the input whose event is being handled.
		roomEnteredPassword = UIInput.current.text;
		passwordEntered = true;
	}
	
	private IEnumerator JoinServerRoomCoroutine() 
	{
		if(kicked)
		{
			connecting = false;
			yield break;
		}
		
		// Send refresh event
		new LocalEventRefreshServer(selectedServerRoomRow.serverRoom.serverInfo.ip);
		// Polls every 0.1 seconds; the refresh can change playerCount, which is why capacity is
		// checked again below.
		while(CreateRooms.isRefreshing)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		
		// check if room full
		if(selectedServerRoomRow.serverRoom.playerCount >= selectedServerRoomRow.serverRoom.serverInfo.max_players)
		{
			connecting = false;
			yield break;
		}
				
		// Set before the fade starts so a room click during the one-second wait cannot stop the
		// coroutine that loads the level.
		loadingLevel = true;
		LoadGameLevel(); // joins into the server room	
		yield break;
	}
	
	private IEnumerator Reposition()
	{
		// Lays the table out one frame later, after the labels added in Start have existed for a
		// frame.
		yield return 0;
		table.Reposition();
	}
	
	/// <summary>
	/// Adds a key label and an empty value label under the table and records the value label by
	/// key; a repeated key makes Dictionary.Add throw.
	/// </summary>
	private void AddKey(string key)
	{
		GameObject rowObject = new GameObject(PrefixRowId("Key"));
		rowObject.layer = LayerMask.NameToLayer("UI");
		rowObject.transform.parent = table.transform;
		rowObject.transform.localPosition = Vector3.zero;
		rowObject.transform.localScale = new Vector3(16, 16, 1);
		
		UILabel uiLabel = rowObject.AddComponent<UILabel>();
		uiLabel.font = font;
		uiLabel.pivot = UIWidget.Pivot.Left;
		uiLabel.text = key;
		
		rowObject = new GameObject(PrefixRowId("Value"));
		rowObject.layer = LayerMask.NameToLayer("UI");
		rowObject.transform.parent = table.transform;
		rowObject.transform.localScale = new Vector3(16, 16, 1);
		
		uiLabel = rowObject.AddComponent<UILabel>();
		uiLabel.font = font;
		uiLabel.pivot = UIWidget.Pivot.Left;
		uiLabel.text = string.Empty;
		
		keyValueLabelDictionary.Add(key, uiLabel);

		++rowCount;
	}
	
	private void SetValue(string key, string value)
	{
		keyValueLabelDictionary[key].text = value;
	}
	
	private string PrefixRowId(string id)
	{
		return rowCount.ToString("000")+"_"+id;
	}
	
	
	private void Update()
	{
		if(selectedServerRoomRow == null)
		{
			return;
		}
		
		float sliderValue = ArenaManager.GetStreamProgressForArena(selectedServerRoomRow.serverRoom.GetArena());
		arenaProgressSlider.sliderValue = sliderValue;
		
		// The order sets priority: a ban outranks downloading, which outranks connecting,
		// refreshing and full.
		if(kicked)
		{
			joinButtonLabel.text = "Kicked";
		}
		else if(sliderValue < 1)
		{
			joinButtonLabel.text = "Downloading...";
		}
		else if(connecting)
		{
			joinButtonLabel.text = "Connecting...";
		}
		else if(!selectedServerRoomRow.serverRoom.hasPlayerCount)
		{
			joinButtonLabel.text = "Refreshing...";
		}
		else if(selectedServerRoomRow.serverRoom.playerCount >= selectedServerRoomRow.serverRoom.serverInfo.max_players)
		{
			joinButtonLabel.text = "Full";
		}
		else
		{
			joinButtonLabel.text = "Join";
		}
	}
	
	private void LoadGameLevel()
	{
		// Connection targets and game settings go into statics so they outlast the scene load
		// below; they are set before the panel change, whose listeners read them.
		PhotonClient.roomName = selectedServerRoomRow.serverRoom.GetRoomNameNetwork();
		PhotonClient.serverAddress = selectedServerRoomRow.serverRoom.serverInfo.ip;
		Globals.curGameMode = selectedServerRoomRow.serverRoom.GetGameMode();
		Globals.pingLimit = selectedServerRoomRow.serverRoom.serverInfo.ping_limit;
		Globals.BestServer = selectedServerRoomRow.serverRoom;
		GuiPanels.SetActivePanel(GuiPanels.Panel.JoiningGame);
		GuiFader.StaticFadeOut();
				
		StartCoroutine(FadeOutCoroutine());
	}
	
	IEnumerator FadeOutCoroutine()
	{
		yield return new WaitForSeconds(1);
		// Uses Globals.BestServer, which LoadGameLevel set just before this coroutine started.
		Application.LoadLevel(Globals.BestServer.GetArena().levelName);
	}
}
