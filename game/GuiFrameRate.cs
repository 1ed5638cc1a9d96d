/*
 * Shows a smoothed frames-per-second readout. It is visible at start when forceOn or the
 * showFramerate option is set, and ShowFramerate option events show or hide it later.
 */
using UnityEngine;
using System.Collections;

public class GuiFrameRate : MonoBehaviour
{
	public bool					forceOn;

	void Start(
	)
	{
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);

		if (forceOn || GuiGameplayOptionsTab.showFramerate)
		{
			gameObject.active = true;
			StartCoroutine("UpdateFps");
		}
		else
			gameObject.active = false;
		;
	}

	void OnEventGameplayOption(
		EventGameplayOption e
	)
	{
		if (e.key != "ShowFramerate")
			return;

		// Stopping first keeps a repeated True event from running two update loops.
		StopAllCoroutines();

		// The value is compared with the text form of true, "True".
		if (e.value == true.ToString())
		{
			gameObject.active = true;
			StartCoroutine("UpdateFps");
		}
		else
			gameObject.active = false;
		;
	}

	IEnumerator UpdateFps(
	)
	{
		while (true)
		{
			// A smoothed frame time of 0.02 s gives 50 fps; the text refreshes every half second.
			float fps = 1.0f / Time.smoothDeltaTime;

			guiText.text = fps.ToString("0") + " fps";

			yield return new WaitForSeconds(0.5f);
		}
	}
}
