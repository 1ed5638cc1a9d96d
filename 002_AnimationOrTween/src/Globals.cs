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
	/// <summary>
	/// These statics live for the whole process and are not reset between scenes.
	/// </summary>
	public static List<ClanInfo> loadedClanInfo = new List<ClanInfo>();
	public static ClanInfo MyClan = null;
	public static List<string> LoadedServerMessages = new List<string>();
	public static GameModeManager.GameMode curGameMode = GameModeManager.GameMode.Sabotage;
	public static ServerRoom BestServer = null;
	public static int admin;
	
	void Awake()
	{
	}
	
}
