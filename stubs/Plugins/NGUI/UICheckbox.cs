// Stand-in for NGUI 2.x UICheckbox: click toggles, radio groups, change message to the receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;

	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked = true;
	public Transform radioButtonRoot;

	bool mChecked = true;
	bool mStarted = false;

	// A radio button is not turned off by its own click, only by a sibling turning on.
	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			return;
		}
		if (mChecked == state) return;

		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		}
		mChecked = state;

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			current = this;
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
