// Stand-in for NGUI 2.x UIButtonMessage: relays a UI event as `functionName` to `target`, with the button as argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnHover(bool isOver)
	{
		if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)) Send();
	}

	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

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
