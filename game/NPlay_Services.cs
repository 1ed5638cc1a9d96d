using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// The NPlay web services (sign-in, profile, stats, server list), posted and read as QuameLia_AbstractService does.
public static class NPlay_Services {
	
	// Base address the service names are appended to; a setting the host and tests point at their web-services stand-in.
	public static string WebServiceUrl = "http://services.nplay.example/";
	
	// The signed-in player, kept from Authenticate for the stats calls.
	private static int userID = -1;
	private static string token = string.Empty;
	
	public static class Authenticate {
		public static IEnumerator Execute(int userID, string token, NPlay_AuthenticateResponse r){
			NPlay_Services.userID = userID;
			NPlay_Services.token = token;
			return Send("nplay_authenticate", new JSONObject(Session()), r);
		}
	}
	
	public static class UserInfo {
		public static IEnumerator Execute(int userID, NPlay_UserInfoResponse r){
			Dictionary<string, string> content = new Dictionary<string, string>();
			content.Add("user_id", userID.ToString());
			return Send("nplay_userinfo", new JSONObject(content), r);
		}
	}
	
	public static class Servers {
		public static IEnumerator GetServerList(NPlay_ServerListResponse r){
			// An empty payload makes the request a GET.
			return Send("nplay_getserverlist", new JSONObject(new Dictionary<string, string>()), r);
		}
	}
	
	public static class Stats {
		// Amounts gathered since the last send, per stat name.
		private static Dictionary<string, int> pending = new Dictionary<string, int>();
		
		public static void AddStat(string stat){
			AddStat(stat, 1);
		}
		
		public static void AddStat(string stat, int amount){
			if(!pending.ContainsKey(stat)){
				pending.Add(stat, 0);
			}
			pending[stat] += amount;
		}
		
		// Posts what was gathered, one field per stat beside the session fields; the request runs
		// on its own and its reply is not read.
		public static void ForceSendStats(){
			if(pending.Count == 0){
				return;
			}
			Dictionary<string, string> content = Session();
			foreach(KeyValuePair<string, int> stat in pending){
				content.Add(stat.Key, stat.Value.ToString());
			}
			pending.Clear();
			Request("nplay_addstats", new JSONObject(content));
		}
	}
	
	private static Dictionary<string, string> Session(){
		Dictionary<string, string> content = new Dictionary<string, string>();
		content.Add("user_id", userID.ToString());
		content.Add("token", token);
		return content;
	}
	
	private static WWW Request(string service, JSONObject contentJson){
		string url = WebServiceUrl + service;
		if(Application.isEditor){Debug.Log("SENDING:"+contentJson.print()+" TO: "+url);}
		if(contentJson.Count == 0){
			return new WWW(url);
		}
		WWWForm form = new WWWForm();
		form.AddField("content", Encryption.EncryptString(contentJson.print()));
		return new WWW(url, form);
	}
	
	private static IEnumerator Send(string service, JSONObject contentJson, QuameLia_Response r){
		WWW request = Request(service, contentJson);
		yield return request;
		try{
			if(request.error == null && request.text != ""){
				JSONObject json = new JSONObject(request.text);
				r.success = json["success"].n == 1f;
				if(json.HasField("content") && json["content"] != null){
					r.contentJson = new JSONObject(Encryption.DecryptString(json["content"].str));
				}
				else{
					r.contentJson = json;
				}
			}else{
				r.success = false;
				if(request.error != null) Debug.LogError(request.error); else Debug.LogError("Empty response");
			}
		}catch(Exception e){
			r.success = false;
			Debug.LogError("Send Exception: "+ (e));
		}
	}
}
