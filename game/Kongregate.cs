using UnityEngine;
using System.Collections;

public class Kongregate : MonoBehaviour {

	private static bool kongregateAPILoaded = false;
	private static int userId;
	private static string username = string.Empty;
	private static string userGameAuthToken = string.Empty;
	private static bool initialized = false;

	//Waits for the player domain; on Kongregate this object is kept across scenes and the API is started, elsewhere it is removed
	IEnumerator Start ()
	{
		// Waits one frame at a time until the player domain is known.
		while(BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.Uninitialized) {
			yield return 0;
		}
		
		if(BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.Kongregate) {
			DontDestroyOnLoad(this.gameObject);		//This ensures across levels/scene changes
			Application.ExternalEval("if(typeof(checkUserAuthenticated) != 'undefined'){ checkUserAuthenticated()};");
			Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded');};");		//Starts Kongregate in the JS wrapper script, calling back OnKongregateAPILoaded
		} else {
			// Outside Kongregate this object is removed, and none of its callbacks ever run.
			Destroy(this.gameObject);
		}
	}
	
	//Callback function, called once the Kongregate API is loaded with the user info as "id|username|authToken"
	private void OnKongregateAPILoaded(string userInfoString)
	{
		//Split the user info into the id, the username and the auth token
		kongregateAPILoaded = true;
		// Expects exactly three fields; fewer throw an index error and a non-numeric id throws in
		// int.Parse.
		string[] userInfoParams = userInfoString.Split("|"[0]);
		Kongregate.userId = int.Parse(userInfoParams[0]);
		Kongregate.username = userInfoParams[1];
		Kongregate.userGameAuthToken = userInfoParams[2];
		
		// Guests are not stored in Globals.
		if(!IsGuest()) {
			Globals.KongregateUserName = username;
			Globals.KongregateValid = true;
		}
		
		initialized = true;
	}
	
	public static bool IsInitialized() {
		return initialized;
	}
	
	public static bool IsGuest() {
		return username == "Guest";
	}
	
	//Submits an integer value for the given stat to Kongregate
	public static void SubmitStat(string stat, int val){
		// Runs the JavaScript function in the page; it has an effect only when the game runs
		// inside a web page.
		Application.ExternalCall("kongregate.stats.submit", stat, val);
	}
}
