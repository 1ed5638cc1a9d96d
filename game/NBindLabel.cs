/*
 * Shows one option's value in a label, with format placing the value at {0}.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class NBindLabel : NBindBase {
	private UILabel _label;

	public string format;
	
	public override void Initialize()
	{
		_label = GetComponent<UILabel>();	
	}
	
	public void SetValue(object value)
	{
		_label.text = string.Format(format, value);
		Debug.Log(string.Format("\"{0}\" was set to value \"{1}\"", name, value));
	}
}
