// Stand-in for NGUI 2.x UISlider: a 0..1 value (optionally stepped) with a change message.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps = 0;
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		// Only the value is stored and sent; NGUI's slider also resizes its foreground and thumb.
		set
		{
			float val = Mathf.Clamp01(value);
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (val == rawValue) return;
			rawValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				current = this;
				eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
	}
}
