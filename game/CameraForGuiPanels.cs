/*
 * Each frame sets this object's local position to the offset GuiPanels reports.
 */
using UnityEngine;

public class CameraForGuiPanels : MonoBehaviour
{
	void Update()
	{
		transform.localPosition = GuiPanels.GetCameraOffset();
	}
}
