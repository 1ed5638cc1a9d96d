using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// UI Multi Option Button.
/// Cycles through its options when clicked.
/// </summary>
[AddComponentMenu("NGUI/UI/Multi Option Button")]
public class UIMultiOptionButton : MonoBehaviour
{
	/// <summary>
	/// The single instance of the last selected option.
	/// </summary>

	public static UIMultiOptionButton current;
	
	/// <summary>
	/// Sets which option is selected when the button is initialised.
	/// </summary>
	public int startOption;

	/// <summary>
	/// Options, in order that they come.
	/// </summary>

	public List<string> options = new List<string>();
	
	/// <summary>
	/// Target game object that will receive the option change callback.
	/// </summary>
	public GameObject eventReceiver;
	
	/// <summary>
	/// Name of the method to send on option selection.
	/// </summary>
	public string functionName = "OnChange";
	
	/// <summary>
	/// Which option was most recently selected.
	/// </summary>
	private int selectedOption;
	
	
	private UILabel label;
	
	/// <summary>
	/// Which option is currently selected.
	/// </summary>	
	public int SelectedOption
	{
		get
		{
			return selectedOption;
		}
		set
		{		
			// An out-of-range value is refused only when options exist. With an empty list it is
			// stored as given.
			if (value < 0 || value >= options.Count)
			{
				if (options.Count != 0)
				{
					Debug.LogError("There is no option with this value");
					return;
				}
				
			}
			
			selectedOption = value;
			UpdateSelectedOption();
		}
	}


    void Start()
    {
        label = GetComponentInChildren<UILabel>();
		if (label == null)
		{
			Debug.LogError("Must have a label in children to display the options");
		}

		SelectedOption = startOption;
		UpdateSelectedOption();
    }
	
	
    void OnClick()
    {
		// Touch id -1 is the left mouse button and moves forward. -2 is the right button and moves
		// back, e.g. from 0 of 3 it goes to 2.
		if (UICamera.currentTouchID == -1)
			SelectedOption = (selectedOption + 1) % options.Count;
		else if (UICamera.currentTouchID == -2)
			SelectedOption = (selectedOption + options.Count - 1) % options.Count;
		
		UpdateSelectedOption();
	}
	
	private int previousSelectedOption = -1;
	
	void UpdateSelectedOption()
	{
		if (options.Count == 0)
			return;
		
		// Fires the label update and callback only when the option really changed.
		if (previousSelectedOption == selectedOption)
			return ;
		
		label.text = options[selectedOption];
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) 
		{
			current = this;
			eventReceiver.SendMessage(functionName, selectedOption, SendMessageOptions.DontRequireReceiver);
		}

		previousSelectedOption = selectedOption;
	}
}
