// Stand-in for the iTween source package: MoveTo/ColorTo tweens run by an iTween component on the target, named so StopByName can end them.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeInOutCubic }

	enum Kind { Move, Color }

	Kind kind;
	string tweenName;
	float duration;
	float elapsed;
	bool isLocal;
	EaseType? easeType;
	bool stopped;
	Vector3 fromPosition, toPosition;
	Color fromColor, toColor;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Keys: "position" (Vector3), "time", "islocal", "easetype", "name" (case ignored).
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Move);
		t.isLocal = Get(args, "islocal") != null && (bool)Get(args, "islocal");
		t.fromPosition = t.isLocal ? target.transform.localPosition : target.transform.position;
		t.toPosition = (Vector3)Get(args, "position");
	}

	// Keys: "color", "time", "easetype", "name". Tweens the GUITexture colour, else the renderer's material colour.
	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Color);
		t.fromColor = t.GetColor();
		t.toColor = (Color)Get(args, "color");
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			if (t.tweenName == name) t.Stop();
		}
	}

	static object Get(Hashtable args, string key)
	{
		foreach (DictionaryEntry e in args)
		{
			if (string.Equals((string)e.Key, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		}
		return null;
	}

	// A new tween replaces one of the same kind still running on the target.
	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.kind == kind) old.Stop();
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.tweenName = (string)Get(args, "name");
		object time = Get(args, "time");
		t.duration = time == null ? 1f : Convert.ToSingle(time);
		object ease = Get(args, "easetype");
		if (ease != null) t.easeType = (EaseType)ease;
		return t;
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	Color GetColor()
	{
		if (guiTexture != null) return guiTexture.color;
		if (renderer != null) return renderer.material.color;
		return Color.white;
	}

	void SetColor(Color c)
	{
		if (guiTexture != null) guiTexture.color = c;
		else if (renderer != null) renderer.material.color = c;
	}

	void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		float k = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		float e = Ease(k);
		if (kind == Kind.Move)
		{
			Vector3 p = fromPosition + (toPosition - fromPosition) * e;
			if (isLocal) transform.localPosition = p;
			else transform.position = p;
		}
		else
		{
			SetColor(new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e,
				fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e));
		}
		if (k >= 1f) Stop();
	}

	// iTween's curves; without an easetype it eases out exponentially, as iTween does by default.
	float Ease(float t)
	{
		if (easeType == EaseType.easeInQuad) return t * t;
		if (easeType == EaseType.easeInOutCubic) return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
		return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
	}
}
