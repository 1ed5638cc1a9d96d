/*
 * Shows the players' average ping, halved. It is visible at start when forceOn or the showPing
 * option is set, and ShowPing option events show or hide it later, restarting the update loop.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class GuiPing : MonoBehaviour
{
	public bool forceOn;

	void Start(
	)
	{
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);

		if (forceOn || GuiGameplayOptionsTab.showPing)
		{
			gameObject.active = true;
			StartCoroutine("UpdatePing");
		}
		else
			gameObject.active = false;
		;
	}

	void OnEventGameplayOption(
		EventGameplayOption e
	)
	{
		if (e.key != "ShowPing")
			return;

		StopAllCoroutines();

		if (e.value == true.ToString())
		{
			gameObject.active = true;
			StartCoroutine("UpdatePing");
		}
		else
			gameObject.active = false;
		;
	}

	IEnumerator UpdatePing(
	)
	{
		while (true)
		{
			// With no players the label keeps its previous text.
			if (PhotonHelper.GetPlayers().Count > 0)
			{
				float ping = (float)PhotonHelper.GetPlayers().Values.Average(player => player.ping);

				// The average is halved before display: an average ping of 80 shows as 40 ms.
				guiText.text = (ping / 2.0f).ToString("0") + " ms";
			}

			yield return new WaitForSeconds(0.5f);
		}
	}
}
