using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UICheckbox))]
public class NBindCheckbox : NBindBase {
	
	private UICheckbox _checkbox;
	public bool invertValue;
	
	public override void Initialize()
	{
		_checkbox = GetComponent<UICheckbox>();
	}
	
	// Once the data manager has been initalized, we
	// can finally set are value.
	public void SetValue(bool value)
	{
		if(invertValue)
			value = !value;
		_checkbox.isChecked = value;
		
		Debug.Log(string.Format("\"{0}\" was set to value \"{1}\"", name, value));
	}
	
	// When OnClick is called, we change the value within
	// the OptionManager (because we aren't using values other
	// then boolean values, we can just do it here).
	public void OnClick() {
		StartCoroutine(ChangeValue());
	}
	
	IEnumerator ChangeValue(){
		yield return 0;
		// Waits one frame so the checkbox has applied the click before its state is read; the
		// inversion matches SetValue.
		_optionManager.Set(optionName, invertValue ? _checkbox.isChecked == false : _checkbox.isChecked);
	}
}
