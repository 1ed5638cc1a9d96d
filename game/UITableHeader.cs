using UnityEngine;

/// <summary>
/// Table header functionality handler.
/// Notifies the listener when its clicked on.
/// </summary>
[AddComponentMenu("NGUI/UI/Table Header")]
public class UITableHeader : MonoBehaviour 
{
	/// <summary>
	/// The single instance of the last clicked UITableHeader class.
	/// </summary>
	public static UITableHeader current;
	
	public UILabel headerLabel;
	
	public UISprite sortIndicator;

	/// <summary>
	/// Animation to use to go from one state to another.
	/// Indices are -1 for off and +1 for on.
	/// </summary>

	public Animation checkAnimation;
		
	/// <summary>
	/// Target game object that will receive the sort callbacks.
	/// </summary>

	public GameObject eventReceiver;

	/// <summary>
	/// Name of the method to send when the state of the checkbox changes.
	/// </summary>

	public string functionName = "OnSort";

	/// <summary>
	/// Is the checkbox checked?
	/// </summary>
	public bool startsChecked = false;
	
	bool mChecked = true;
	
	/// <summary>
	/// Is the checkbox ticked?
	/// </summary>
	public bool isChecked { get { return mChecked; } set { Set(value); } }
	
	bool mInvert = false;
	
	/// <summary>
	/// Is list inverted?
	/// </summary>
	public bool isInverted { get { return mInvert; } }
	
	bool mStarted = false;
	
	Transform mTrans;
			
	/// <summary>
	/// Retrieves the column name from gameobject name.
	/// </summary>
	public string getColumnName { 
		get {
			// Takes the text after the last underscore, e.g. "03_Name" gives "Name".
			string[] split_name = this.gameObject.name.Split("_"[0]);
			return split_name[split_name.Length-1];
		}
	}
			
	void Start ()
	{
		mTrans = transform;
		if (eventReceiver == null) eventReceiver = gameObject;
		
		// Starts in the opposite state so the Set call below always counts as a change and runs
		// its setup.
		mChecked = !startsChecked;
					
		mStarted = true;
		Set(startsChecked);
	}

	/// <summary>
	/// A click always sets checked. Clicking an already checked header flips the sort direction
	/// instead.
	/// </summary>
	void OnClick () { if (enabled) isChecked = true; }


	// Makes sure that the 'is checked' bool is 'set'.
	void Set (bool newState)
	{
		
		// Presses are always 'true'
		if(newState == false)
		{
			// Check if value actually changed to false
			if(mChecked)
			{
				mChecked = false;
				UpdateSortIndicatorVisibility();
			}
			return ;
		}
		
		// Don't execute when changing to the state the header already was in
		if (!mChecked)
		{
			mChecked = true;
			
			// Show this sort indicator
			UpdateSortIndicatorVisibility();
			
			UITableHeader[] sort_indicators = mTrans.parent.GetComponentsInChildren<UITableHeader>();
			foreach(UITableHeader si in sort_indicators) {
				
				if(si!=this) {
					// The other headers are unchecked without notification, so the receiver gets
					// one event per click.
					si.isChecked = false;
				}
				
			}

			if (checkAnimation != null)
				ActiveAnimation.Play( checkAnimation, newState ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse );
		} 
		else {
			mInvert = !mInvert;
			UpdateSortIndicatorDirection();
		}
		
		SendEventNotification();
		
	}
	
	// Shows or hides the sort indicator
	void UpdateSortIndicatorVisibility() {
		
		if(sortIndicator!=null) {
			Color ind_color = sortIndicator.color;
			ind_color.a = mChecked ? 1f : 0f;
		
			TweenColor.Begin(sortIndicator.gameObject, 0.2f, ind_color);
			
			// The label moves right to make room for the visible indicator.
			TweenPosition.Begin(headerLabel.gameObject, 0.2f, (mChecked) ? new Vector3(30f, 0f, 0f) : new Vector3(10f, 0f, 0f));
			
		}
		
	}
	
	// Flips the sortindicator around(1 axis)
	void UpdateSortIndicatorDirection() {
	
		if(sortIndicator!=null) {
			// 180 degrees for the normal order, 0 when inverted.
			TweenRotation.Begin(sortIndicator.gameObject, 0.2f, Quaternion.AngleAxis( isInverted ? 0 : 180, Vector3.left ) );
		}
	}
	
	void SendEventNotification() {
	
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) 
		{
			current = this;
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}

	}
}
