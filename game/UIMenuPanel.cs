using UnityEngine;

/// <summary>
/// Each frame places this panel at its normalized offset scaled to screen pixels, so it follows
/// panel transitions.
/// </summary>
public class UIMenuPanel : MonoBehaviour
{	
	public GuiPanels.Panel panel;	
	
	// Use this for initialization
	void Start ()
	{		
		EventManagerFactory.GetEventManager().AddListener<EventPanels>(OnEventPanels);
	}
	
	private void OnEventPanels(EventPanels e)
	{
	}
		
	// Update is called once per frame
	private void Update ()
	{
		Vector3 normalizedOffset = GuiPanels.GetNormalizedPanelOffset(panel);
		normalizedOffset.x *= Screen.width;
		normalizedOffset.y *= Screen.height;
		// Offset (-1, 0) on an 800-pixel-wide screen moves the panel to x = -800.
		transform.localPosition = normalizedOffset;
	}
}
