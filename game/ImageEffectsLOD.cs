/*
 * Shows or hides this object's renderer to match the graphics tab's image-effects setting, which
 * is read at Start and again on each ImageEffects option event.
 */
using UnityEngine;

public class ImageEffectsLOD : MonoBehaviour {
	void Start()
	{
		// Refreshed at Start and whenever the ImageEffects option changes.
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption, true);
		
		RefreshImageEffects();
	}
	
	void OnEventGameplayOption(EventGameplayOption e)
	{
		if (e.key == GuiGameplayOptionsTab.Keys.ImageEffects)
		{
			RefreshImageEffects();
		}
	}
	
	void RefreshImageEffects()
	{
		bool imageEffects = GuiGraphicsTab.GetImageEffects();
		
		// Only drawing stops; the GameObject stays active, so this script still gets option events
		// and can turn the renderer back on.
		gameObject.renderer.enabled = imageEffects;
	}
}
