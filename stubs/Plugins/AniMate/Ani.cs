// Stand-in for the AniMate source package: Ani.Mate.To tweens named fields or properties of any object over time, driven by one hidden component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum EasingType { In, Out, InOut }

public interface IEasing
{
	float In(float t);
	float Out(float t);
	float InOut(float t);
}

public class QuadraticEasing : IEasing
{
	public float In(float t) { return t * t; }
	public float Out(float t) { return t * (2f - t); }
	public float InOut(float t) { return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t); }
}

public class Ani : MonoBehaviour
{
	class Tween
	{
		public object target;
		public FieldInfo field;
		public PropertyInfo property;
		public object from;
		public object to;
		public float duration;
		public float elapsed;
		public IEasing easing;
		public EasingType direction;

		public object Get() { return field != null ? field.GetValue(target) : property.GetValue(target, null); }

		public void Set(object v)
		{
			if (field != null) field.SetValue(target, v);
			else property.SetValue(target, v, null);
		}
	}

	static Ani mate;
	readonly List<Tween> tweens = new List<Tween>();

	public static Ani Mate
	{
		get
		{
			if (mate == null)
			{
				GameObject go = new GameObject("AniMate");
				DontDestroyOnLoad(go);
				mate = go.AddComponent<Ani>();
			}
			return mate;
		}
	}

	// Animates each member named in props (other than "easing" and "direction") from its value
	// now to the value given, over duration seconds. Members may be private; float, int, Vector2,
	// Vector3 and Color values are tweened.
	public void To(object obj, float duration, Hashtable props)
	{
		IEasing easing = null;
		EasingType direction = EasingType.In;
		if (props.ContainsKey("easing")) easing = (IEasing)Activator.CreateInstance((System.Type)props["easing"]);
		if (props.ContainsKey("direction")) direction = (EasingType)props["direction"];
		foreach (DictionaryEntry e in props)
		{
			string name = (string)e.Key;
			if (name == "easing" || name == "direction") continue;
			Tween t = new Tween { target = obj, duration = duration, easing = easing, direction = direction };
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (System.Type type = obj.GetType(); type != null && t.field == null && t.property == null; type = type.BaseType)
			{
				t.field = type.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (t.field == null) t.property = type.GetProperty(name, flags | BindingFlags.DeclaredOnly);
			}
			if (t.field == null && t.property == null) throw new ArgumentException("AniMate: " + obj.GetType().Name + " has no member " + name);
			System.Type valueType = t.field != null ? t.field.FieldType : t.property.PropertyType;
			t.from = t.Get();
			t.to = valueType == typeof(float) || valueType == typeof(int) ? Convert.ChangeType(e.Value, valueType) : e.Value;
			tweens.RemoveAll(o => o.target == obj && o.field == t.field && o.property == t.property);
			tweens.Add(t);
			if (duration <= 0f) Step(t, 0f);
		}
	}

	public void StopAll(object obj)
	{
		tweens.RemoveAll(o => o.target == obj);
	}

	void Update()
	{
		foreach (Tween t in tweens.ToArray())
		{
			Step(t, Time.deltaTime);
		}
	}

	void Step(Tween t, float dt)
	{
		t.elapsed += dt;
		float k = t.duration <= 0f ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
		if (t.target is UnityEngine.Object && (UnityEngine.Object)t.target == null)
		{
			tweens.Remove(t);
			return;
		}
		float e = k;
		if (t.easing != null)
		{
			e = t.direction == EasingType.In ? t.easing.In(k) : t.direction == EasingType.Out ? t.easing.Out(k) : t.easing.InOut(k);
		}
		t.Set(Lerp(t.from, t.to, e));
		if (k >= 1f) tweens.Remove(t);
	}

	static object Lerp(object a, object b, float k)
	{
		if (b is float) return (float)a + ((float)b - (float)a) * k;
		if (b is int) return (int)Math.Round((int)a + ((int)b - (int)a) * k);
		if (b is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * k;
		if (b is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * k;
		if (b is Color)
		{
			Color ca = (Color)a, cb = (Color)b;
			return new Color(ca.r + (cb.r - ca.r) * k, ca.g + (cb.g - ca.g) * k, ca.b + (cb.b - ca.b) * k, ca.a + (cb.a - ca.a) * k);
		}
		return k >= 1f ? b : a;
	}
}
