/*
 * Shows or hides the object by the option's value, which must be bool.
 */
using UnityEngine;

public class NBindSetActive : NBindBase {
	
	public override void Initialize()
	{

	}

	public void SetValue(object value)
	{
		bool active = (bool)value;
		gameObject.SetActiveRecursively(active);
	}
}
