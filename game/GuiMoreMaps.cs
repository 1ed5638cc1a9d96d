/*
 * Waits until the player domain is known, then destroys its own object unless the brand is lite.
 * If the object survives, a press sets the browser's top page location.
 */
using System.Collections;
using UnityEngine;

public class GuiMoreMaps : MonoBehaviour
{
	IEnumerator Start()
	{
		while (BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.Uninitialized)
		{
			yield return new WaitForSeconds(1);	
		}
		
		if (!BrandManager.IsLite())
		{
			Destroy(gameObject);
		}
	}
	
	void OnPress(bool isPressed)
	{
		// Only the press acts; the release is ignored.
		if (isPressed)
		{
			Application.ExternalEval("top.location.href = 'http://www.games.example/'");
		}
	}
}
