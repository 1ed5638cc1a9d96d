// Stand-in for NGUI 2.x UIButtonMessage: relays a UI event as `functionName` to `target`, with the button as argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (trigger == Trigger.OnDoubleClick) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = (target != null) ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
