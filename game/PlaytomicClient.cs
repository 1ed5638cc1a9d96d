/*
 * Keeps one object alive across scene loads to report analytics to Playtomic: a view and brand
 * metric at start, and play-session settings whenever the game-joining panel opens.
 */
using UnityEngine;
using System.Collections;

public class PlaytomicClient : MonoBehaviour
{
	public int gameId;
	public string gameGuid;
	public string apiKey;

	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		
		Playtomic.Initialise(gameId, gameGuid, apiKey);
		Playtomic.Log.View();
		Playtomic.Log.CustomMetric(BrandManager.GetBrandName(), "Brands");
	}

	IEnumerator OnLevelWasLoaded(int curLevel)
	{
		// Waits one frame after each level load before subscribing to EventPanels on that level's
		// event manager.
		yield return 0;

		EventManager e = EventManagerFactory.GetEventManager();
		e.AddListener<EventPanels>(OnEventPanels);
	}

	void OnEventPanels(EventPanels eventPanels)
	{
		// joining game panel = starting a "play session"
		if (eventPanels.panel == GuiPanels.Panel.JoiningGame)
		{
			Playtomic.Log.Play();
			// Counts a join against the arena name of Globals.BestServer, so that server must be
			// set by the time the panel opens.
			Playtomic.Log.LevelCounterMetric("Joins", Globals.BestServer.GetArena().name);
			Playtomic.Log.CustomMetric(GuiGraphicsTab.GetQualityLevel().ToString(), "Graphic Quality", true);
			Playtomic.Log.CustomMetric(GuiGraphicsTab.GetImageEffects().ToString(), "Image Effects", true);
			Playtomic.Log.CustomMetric("Style " + GuiGameplayOptionsTab.crosshairStyle.ToString(), "Crosshair Style", true);
			Playtomic.Log.CustomMetric(GuiGameplayOptionsTab.cameraView, "Camera View", true);
			Playtomic.Log.CustomMetric(GuiGameplayOptionsTab.invertCamera == true ? "Enabled" : "Disabled", "Invert Mouse", true);
			Playtomic.Log.CustomMetric(GuiGameplayOptionsTab.crouchToggle == true ? "Toggle" : "Hold", "Crouch", true);
			Playtomic.Log.CustomMetric(GuiGameplayOptionsTab.accuracyToggle == true ? "Toggle" : "Hold", "Accuracy", true);
			Playtomic.Log.CustomMetric(GuiGameplayOptionsTab.showHud == true ? "Enabled" : "Disabled", "Show HUD", true);
			Playtomic.Log.CustomMetric(GuiGameplayOptionsTab.showPlayerNames, "Show Teammate Names", true);
		}
	}
	
	void OnDestroy()
	{
		// Requests an immediate send of logged data before the object goes away.
		Playtomic.Log.ForceSend();
	}
}
