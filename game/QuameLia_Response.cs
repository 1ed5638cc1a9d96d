/*
 * Response holders filled by the service Send coroutine: a success flag plus the parsed reply
 * JSON, with subclasses reading named fields.
 */
using UnityEngine;
using System;

public class QuameLia_Response
{
	public bool success = false;
	public	JSONObject contentJson = null;
}

public class QuameLia_ReasonResponse:QuameLia_Response
{
	public string reason {
		get{
			if(contentJson == null)return "";
			// A successful response always reports an empty reason.
			return      success ? "" : contentJson["reason"].str;
		}
		set{
			if(contentJson == null){
				contentJson = new JSONObject(JSONObject.Type.OBJECT);
				
			}
			contentJson.AddField("reason", value);
		}
	}
	
	
}

public class QuameLia_SaveArenaResponse:QuameLia_ReasonResponse
{
	public string arena_id {
		get{
			return contentJson["arena_id"].str;
		}
	}
	
	
	
}
