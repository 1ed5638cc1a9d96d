/*
 * Saves a numbered PNG screenshot each time C is pressed, starting at screenshotIndex and counting
 * up.
 */
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
	public int screenshotIndex = 1;
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.C))
		{
			Application.CaptureScreenshot("Screenshot_" + screenshotIndex + ".png");
			screenshotIndex++;
		}
	}
}
