// Stand-in for NGUI 2.x TweenColor, TweenAlpha, TweenPosition, TweenRotation, TweenScale.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	/// <summary>
	/// Only a UIWidget in the children is read and set; NGUI's TweenColor also falls back to a
	/// Light or renderer material, while this stub gives black.
	/// </summary>
	public Color color
	{
		get
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return (mWidget != null) ? mWidget.color : Color.black;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			if (mWidget != null) mWidget.color = value;
		}
	}

	protected override void OnUpdate(float factor) { color = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;

	public float alpha
	{
		get
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return (mWidget != null) ? mWidget.alpha : 0f;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			if (mWidget != null) mWidget.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { alpha = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// NGUI's Begin takes only the target alpha and starts from the current one; this stub takes
	/// both ends.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float from, float to)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = from;
		comp.to = to;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		comp.from = comp.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}
