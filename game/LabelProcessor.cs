/*
 * Replaces placeholder tokens in the attached label's text once at Start. The token table is
 * static, so it is shared by every label and built by whichever label starts first.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LabelProcessor : MonoBehaviour 
{
	private static Dictionary<string, string> _strings;
	
	private void Start()
	{
		if(_strings == null)
			InitiazeStringList();
		UILabel tempLabel = this.GetComponent<UILabel>();
		string tempString = tempLabel.text;
		
		// Replaces placeholder tokens in the label text, for example "[Globals.Version]" becomes
		// Globals.gameStartedAt.
		foreach(string key in _strings.Keys)
		{
			tempString = tempString.Replace(key, _strings[key]);
		}
		
		tempLabel.text = tempString;
	}
	
	private void InitiazeStringList()
	{
		_strings = new Dictionary<string, string>();
		_strings.Add("[Globals.Version]", Globals.gameStartedAt);
	}
}
