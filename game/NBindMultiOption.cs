using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIMultiOptionButton))]
public class NBindMultiOption : NBindBase {
	
	private UIMultiOptionButton _multioption;
	public override void Initialize()
	{
		_multioption = GetComponent<UIMultiOptionButton>();
	}
	
	// Once the data manager has been initalized, we
	// can finally set are value.
	public void SetValue(int value)
	{
		_multioption.SelectedOption = value;
	}
	
	// When OnClick is called, we change the value within
	// the OptionManager.
	public void OnClick() {
		StartCoroutine(ChangeValue());
	}
	
	IEnumerator ChangeValue(){
		// Delays one frame so the button has moved to its new option before the index is stored.
		yield return 0;
		_optionManager.Set(optionName, _multioption.SelectedOption);
	}
}
