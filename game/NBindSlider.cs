/*
 * Binds a slider to an option: option changes move the slider, and a click or scroll writes
 * sliderValue back to the option one frame later.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class NBindSlider : NBindBase {
	
	private UISlider _slider;

	public override void Initialize()
	{
		_slider = GetComponent<UISlider>();
	}
	
	public void SetValue(float value)
	{
		_slider.sliderValue = value;
	}
	
	public void OnClick() {
		StartCoroutine(ChangeValue());
	}
	
	public void OnScroll()
	{
		StartCoroutine(ChangeValue());
	}
	
	IEnumerator ChangeValue(){
		yield return 0;
		_optionManager.Set(optionName, _slider.sliderValue);
	}
}
