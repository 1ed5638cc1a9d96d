using UnityEngine;


/// <summary>
/// Sends a 'functionName' message to the target GameObject when the input has changed.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Forward Input Changed")]
public class UIForwardInputChanged : MonoBehaviour
{
	/// <summary>
	/// Target game object that will receive the input changed message.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Name of the method to send when the input changes.
	/// </summary>

	public string functionName;

	void OnInputChanged( UIInput uiInput )
	{
		if ( target == null )
			return;

		// Forwards the text only. No receiver is not an error.
		target.transform.SendMessage( functionName, uiInput.text, SendMessageOptions.DontRequireReceiver );
	}
}
