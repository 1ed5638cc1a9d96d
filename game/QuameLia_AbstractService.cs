/*
 * Coroutine helpers for services that call a web endpoint and fill a response object. The three
 * shorter Send overloads turn a string dictionary into JSON and/or supply a null texture, then run
 * the four-argument Send. That Send either posts the JSON or issues a plain GET, then parses the
 * reply into r. Callers must finish yielding on the coroutine before reading r.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class QuameLia_AbstractService : MonoBehaviour {
	
	protected IEnumerator Send(string	url,
	                           System.Collections.Generic.Dictionary<string, string>	content,
	                           QuameLia_Response r){
		JSONObject contentJson = new JSONObject( content );
		yield return StartCoroutine(Send( url,  contentJson,  r));
		
	}
	
	protected IEnumerator Send(string	url,
	                           JSONObject	contentJson,
	                           QuameLia_Response r){
		
		yield return StartCoroutine(Send( url,  contentJson,  null,  r));
		
		
	}
	
	protected IEnumerator Send(string	url,
	                           System.Collections.Generic.Dictionary<string, string>	content,
	                           Texture2D	tex,
	                           QuameLia_Response r){
		JSONObject contentJson = new JSONObject( content );
		yield return StartCoroutine(Send( url,  contentJson, tex,  r));
		
	}
	
	protected IEnumerator Send(string	url,
	                           JSONObject	contentJson,
	                           Texture2D tex,
	                           QuameLia_Response r) {		
		
		string toSend = contentJson.print();
		if(Application.isEditor){Debug.Log("SENDING:"+toSend+" TO: "+url);}
		WWW request;
		// A non-empty body becomes a POST whose content field holds the encrypted JSON, plus an
		// optional PNG. An empty body, such as an empty dictionary, sends a GET and ignores tex.
		if(  contentJson.Count > 0 ){
			if(Application.isEditor){Debug.Log("Sending POST");}
			WWWForm form = new WWWForm();
			form.AddField( "content" , Encryption.EncryptString(toSend) );
			if(tex != null){
				form.AddBinaryData("tex", tex.EncodeToPNG());
			}
			request = new WWW(url,form);
		}else{
			request = new WWW(url);
		}
		yield return request;
		if(Application.isEditor){
			Debug.Log("RECEIVED: "+request.text);
		}
		
		try{
			
		
			if(request.error == null && request.text != ""){
				JSONObject json = new JSONObject( request.text );
				
				
				// success is true only when the reply's numeric success field equals 1.
				r.success = json["success"].n == 1f;
				// An encrypted content field is decrypted and parsed. Otherwise the whole reply
				// becomes contentJson.
				if(json.HasField("content") && json["content"] != null){
					r.contentJson = new JSONObject(Encryption.DecryptString(json["content"].str) );
				}
				else{
					r.contentJson = json;
				}
			}else{
				r.success = false;
				if(request.error != null) Debug.LogError(request.error); else Debug.LogError("Empty response");
			}
		}catch(JSONException e){
			r.success = false;
			Debug.LogError("Send Exception: "+ (e));
		}catch(Exception e){
			r.success = false;
			Debug.LogError("Send Exception: "+ (e));
		}
		
		
	}
}
