/*
 * Read the sign-in, user-info and server-list replies out of the contentJson that
 * NPlay_Services.Send fills in. Every property rebuilds its value from the JSON on each read, so
 * each read returns a new list. Inside a listed clan or server, only photoUrl is checked before it
 * is read; every other field is indexed directly.
 */
using UnityEngine;
using System.Collections.Generic;

// Replies of the NPlay services; the fields are read from the reply content, empty when there is none.
public class NPlay_AuthenticateResponse:QuameLia_Response
{
	public string username {
		get{
			if(contentJson == null || !contentJson.HasField("username"))return "";
			return contentJson["username"].str;
		}
	}
}

public class NPlay_UserInfoResponse:QuameLia_Response
{
	public string avatarUrl {
		get{
			if(contentJson == null || !contentJson.HasField("avatarUrl"))return "";
			return contentJson["avatarUrl"].str;
		}
	}
	
	public List<ClanInfo> clans {
		get{
			List<ClanInfo> clans = new List<ClanInfo>();
			foreach(JSONObject c in Items("clans")){
				ClanInfo clan = new ClanInfo();
				// The cast truncates the JSON number, so an id sent as 7.9 becomes 7.
				clan.id = (int)c["id"].n;
				clan.title = c["title"].str;
				clan.photoUrl = c.HasField("photoUrl") ? c["photoUrl"].str : "";
				clans.Add(clan);
			}
			return clans;
		}
	}
	
	// Nicknames of the player's friends.
	public List<string> friends {
		get{
			List<string> friends = new List<string>();
			foreach(JSONObject f in Items("friends")){
				// Each list item's str is taken as the nickname.
				friends.Add(f.str);
			}
			return friends;
		}
	}
	
	private List<JSONObject> Items(string name){
		// The list is empty when the content, the field or its list is missing, so clans and
		// friends read as empty lists rather than throwing.
		if(contentJson == null || !contentJson.HasField(name) || contentJson[name].list == null)return new List<JSONObject>();
		return contentJson[name].list;
	}
}

public class NPlay_ServerListResponse:QuameLia_Response
{
	public List<ServerInfo> data {
		get{
			List<ServerInfo> data = new List<ServerInfo>();
			if(contentJson == null || !contentJson.HasField("servers") || contentJson["servers"].list == null)return data;
			foreach(JSONObject s in contentJson["servers"].list){
				ServerInfo serverInfo = new ServerInfo();
				serverInfo.id = (int)s["id"].n;
				serverInfo.name = s["name"].str;
				serverInfo.ip = s["ip"].str;
				serverInfo.arena = s["arena"].str;
				serverInfo.game_mode = s["game_mode"].str;
				// max_players and ping_limit are truncated to int in the same way as id.
				serverInfo.max_players = (int)s["max_players"].n;
				serverInfo.ping_limit = (int)s["ping_limit"].n;
				data.Add(serverInfo);
			}
			return data;
		}
	}
}
