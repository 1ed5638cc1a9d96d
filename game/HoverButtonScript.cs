/*
 * Demonstrates an immediate-mode button built on a control id, which reports hover, press, release
 * and drag as an EventType. OnGUI logs presses and releases, moves the button under the pointer
 * while dragging, and shows a second button beside it on hover.
 */
using UnityEngine;

public class HoverButtonScript : MonoBehaviour 
{
private Rect r = new Rect(100, 100, 100, 100);

/// <summary>
/// Hint that lets GetControlID hand this control the same id on each GUI pass.
/// </summary>
static int buttonHash = "HoverButton".GetHashCode();
	
 	void OnGUI () 
 	{
	    EventType e = HoverButton(r, new GUIContent("HoverButton"), "button");
	    switch (e)
	    {
	    case EventType.MouseDown:
	        Debug.Log("MouseDown");
	        break;
	    case EventType.MouseUp:
	        Debug.Log("MouseUp");
	        break;
	    case EventType.MouseDrag:
	        // This will drag the button that you click on
	        r.x = Input.mousePosition.x - r.width / 2;
		    // Input.mousePosition counts y from the bottom while GUI counts from the top: screen
		    // height 600, mouse y 100 and button height 100 give r.y 450.
		    r.y = Screen.height - Input.mousePosition.y - r.height / 2;
	        break;
	    case EventType.MouseMove:
	        GUI.Button(new Rect(r.x + 100, r.y, 50, 50), "Mouse\nis Over");
	        break;
	    }
	}

 	/// <summary>
 	/// Returns MouseDown on a press inside the rect and takes hotControl; returns MouseDrag while
 	/// hot. Returns MouseUp only when the hot press is released inside, and Ignore when it is
 	/// released outside. On repaint it draws, then returns MouseMove if the pointer is inside and
 	/// Repaint if not. Other events give MouseMove inside and Ignore outside.
 	/// </summary>
 	public static EventType HoverButton(Rect position, GUIContent content, GUIStyle style)
    {
        int buttonId = GUIUtility.GetControlID(buttonHash, FocusType.Native);
        switch (Event.current.GetTypeForControl(buttonId))
        {
        case EventType.MouseDown:
            if (position.Contains(Event.current.mousePosition))
            {
                GUIUtility.hotControl = buttonId;
                // Using the event stops later controls in this pass from reacting to it.
                Event.current.Use();
                return EventType.MouseDown;
            }
            break;
        case EventType.MouseUp:
            if (GUIUtility.hotControl == buttonId)
            {
                // hotControl is released even when the pointer is outside the rect, which ends the
                // drag.
                GUIUtility.hotControl = 0;
                Event.current.Use();
                if (position.Contains(Event.current.mousePosition))
                    return EventType.MouseUp;
            }
            return EventType.Ignore;
        case EventType.MouseDrag:
            if (GUIUtility.hotControl == buttonId)
            {
                Event.current.Use();
                return EventType.MouseDrag;
            }
            return EventType.Ignore;
        case EventType.Repaint:
            style.Draw(position, content, buttonId); 
            if (position.Contains(Event.current.mousePosition))
                return EventType.MouseMove;
            return EventType.Repaint;
        }
        if (position.Contains(Event.current.mousePosition))
            return EventType.MouseMove;
        return EventType.Ignore;
    }
}
