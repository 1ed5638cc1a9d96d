using UnityEngine;

/// <summary>
/// UI button controlled object.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Button Controlled Object")]
public class UIButtonControlledObject : MonoBehaviour
{
    public enum Action
    {
        SetActive,
        SetInactive,
        ToggleActive
    }
	
	public GameObject target;
	
	public Action action;
	
	/// <summary>
	/// Acts on the press only, so a click applies the action once.
	/// </summary>
	void OnPress( bool isPressed )
	{
		if ( enabled && isPressed )
		{
            if (action == Action.SetActive)
            {
                target.SetActiveRecursively(true);
            }
            if (action == Action.SetInactive)
            {
                target.SetActiveRecursively(false);
            }
            if (action == Action.ToggleActive)
            {
                target.SetActiveRecursively(!target.active);
            }
		}
	}
}
