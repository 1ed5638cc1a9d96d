/*
 * Fills a label from several options at once. Any one of them changing calls SetValue, which
 * ignores its argument and reads every option again, so format "{0} x {1}" always shows both
 * current values.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class NBindLabelMulti : MonoBehaviour {
	protected OptionManager manager;
	
	private UILabel _label;
	public string format;
	public string[] optionNames;
	
	// Use this for initialization
	void Start () {
		_label = GetComponent<UILabel>();
		
		manager = OptionManager.GetInstance();
		
		foreach(string optionName in optionNames)
		{
			manager.AttachFunction(optionName, gameObject, "SetValue");
		}
	}
	
	public void SetValue(object value)
	{
		object[] objects = new object[optionNames.Length];
		for(int i = 0; i < optionNames.Length; i++)
		{
			objects[i] = manager.Get(optionNames[i]);
		}
		
		_label.text = string.Format(format, objects);
	}
}
