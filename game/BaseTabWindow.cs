/*
 * Subclasses supply the drawing code for one tab and that tab's name.
 */
using UnityEngine;

public abstract class BaseTabWindow : MonoBehaviour
{	
	abstract public void OnGUITabWindow();
	abstract public string GetTabName();
	
}
