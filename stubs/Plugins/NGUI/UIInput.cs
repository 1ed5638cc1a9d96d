// Stand-in for NGUI 2.x UIInput: typed text while selected, change and submit messages.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";
	string mDefaultText = "";
	bool mDoInit = true;
	bool mSelected = false;

	// The label shows the default text (the label's own at start) while the input is empty.
	public string text
	{
		get
		{
			Init();
			return mText;
		}
		set
		{
			Init();
			mText = value ?? "";
			// Unlike NGUI's UIInput, no caret character is appended to the label while selected,
			// and there is no length limit or password mode.
			if (label != null) label.text = (mText.Length == 0 && !mSelected) ? mDefaultText : mText;
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			Init();
			mSelected = value;
			text = mText;
		}
	}

	void Init()
	{
		if (!mDoInit) return;
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) mDefaultText = label.text;
	}

	void Awake() { Init(); }

	void OnSelect(bool isSelected) { selected = isSelected; }

	void Update()
	{
		if (!mSelected) return;
		string typed = Input.inputString;
		if (!string.IsNullOrEmpty(typed)) OnInput(typed);
	}

	void OnInput(string input)
	{
		if (!mSelected || !enabled) return;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0)
				{
					text = mText.Substring(0, mText.Length - 1);
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (c == '\r' || c == '\n')
			{
				current = this;
				if (eventReceiver == null) eventReceiver = gameObject;
				eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
				current = null;
				selected = false;
				return;
			}
			else if (c >= ' ')
			{
				text = mText + c;
				SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
