/*
 * Shows the brand logo once the player domain is known. It first hides the GUI texture, then polls
 * once a second until BrandManager leaves Uninitialized, and then waits one more second. It then
 * shows the logo at its native pixel size, and stays hidden if there is no logo.
 */
using System.Collections;
using UnityEngine;

public class GuiBrandLogo : MonoBehaviour
{
	IEnumerator Start()
	{
		gameObject.guiTexture.enabled = false;
		
		while (BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.Uninitialized)
		{
			yield return new WaitForSeconds(1);	
		}
		
		yield return new WaitForSeconds(1);
		
		if (BrandManager.GetBrandLogo() != null)
		{
			guiTexture.texture = BrandManager.GetBrandLogo();
			guiTexture.enabled = true;
			
			Rect inset = guiTexture.pixelInset;
			inset.width = guiTexture.texture.width;
			inset.height = guiTexture.texture.height;
			guiTexture.pixelInset = inset;
		}
	}
}
