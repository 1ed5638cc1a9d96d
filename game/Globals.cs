/*
 * Holds static state shared across the game: server and room settings, clan data, the current game
 * mode and the local player's profile. Awake does nothing, so every value here comes from its
 * field initializer until other code assigns the fields directly.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class Globals : MonoBehaviour 
{
	
	public static string gameStartedAt = "1.8.3.9";
	public static string gameId = "27";
	
	//Server data
	public static string privateServerData = "YOUR_PRIVATE_SERVER_KEY";
	
	public static bool bReceivingServerTime = false;
	public static string serverApiUrl = string.Empty;
	public static List<ClanInfo> loadedClanInfo = new List<ClanInfo>();
	public static ClanInfo MyClan = null;
	public static List<string> LoadedServerMessages = new List<string>();
	/// <summary>
	/// Stays Sabotage until other code assigns a mode.
	/// </summary>
	public static GameModeManager.GameMode curGameMode = GameModeManager.GameMode.Sabotage;
	// The server room being joined or played (set on join).
	public static ServerRoom BestServer = null;
	public static int admin;
	public static int pingLimit = 0;
	public static string roomNamePrefix = "r";
	public static string cacheKey = string.Empty;

	//Player profile
	public static string nickname = string.Empty;
	public static bool isRegistered = false;
	public static string avatarUrl = string.Empty;
	public static bool hasClans = false;
	public static List<string> friendList = new List<string>();
	public static bool ArePhotosActivated = false;
	public static string KongregateUserName = string.Empty;
	public static bool KongregateValid = false;
	
	/// <summary>
	/// Static fields are initialized when the type loads, not by this component waking up.
	/// </summary>
	void Awake()
	{
	}
	
}
