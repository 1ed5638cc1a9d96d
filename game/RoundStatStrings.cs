/*
 * Loads a key-to-text table from the "RoundStats" object of RoundStats.json and serves lookups
 * from it. LoadProperties must run as a coroutine and finish before lookups succeed. Until then,
 * and for unknown keys, GetRoundStatString logs an error and returns an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public static class RoundStatStrings 
{
	
	static bool loadingProperties = false;
	static Dictionary<string, string> dict = null;
	
	public static string GetRoundStatString(string s)
	{
		if (dict == null || !dict.ContainsKey(s))
		{
			Debug.LogError("Could not find string with key: " + s);
			return string.Empty;
		}
		
		return dict[s];
	}
	
	
	public static bool LoadingProperties()
	{
		return loadingProperties;
	}
	
	public static IEnumerator LoadProperties()
	{
		if(loadingProperties)
			yield break;
		
		loadingProperties = true;
		
		// The table is replaced before the download starts, so lookups made during a reload fail
		// instead of returning old text. After a failed download the table stays empty.
		dict = new Dictionary<string,string>();
		
		string url = GetRoundStatConfigLocation();
		url = DomainHelper.MakeUrlUnique(url); //make sure we get no caches shit here!
		
		
		
		WWW www = new WWW(url);
		yield return www;
		if( www.error == null )
		{
			var roundStatsJson = new JSONObject(www.text);
			foreach( string key in roundStatsJson["RoundStats"].keys)
			{
				dict.Add(key, roundStatsJson["RoundStats"][key].str);
			}
			
		}else{
			Debug.Log(www.error);
		}
		
		// Cleared after both success and error, so a later call can try again.
		loadingProperties = false;
	}
	
	
	static string GetRoundStatConfigLocation()
	{
		if (Application.isEditor)
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/RoundStats.json";
		else {
			return Application.dataPath + "/Properties/RoundStats.json";
		}
	}
}
