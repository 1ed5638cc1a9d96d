// Stand-in for Unity's Physics: ray, line and sphere queries against collider bounds, body and trigger steps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// Colliders (triggers included) whose bounds reach within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live())
				if (InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in Live())
				if (!c.isTrigger && InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius) return true;
			return false;
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		// Enabled colliders of active objects.
		internal static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
			}
			return list;
		}

		// Solid colliders hit by the ray, nearest first; one that holds the origin is not hit.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (Collider c in Live())
			{
				if (c.isTrigger || !InMask(c, layerMask)) continue;
				float t;
				int axis;
				if (!c.bounds.Slab(origin, dir, out t, out axis) || axis < 0 || t > distance) continue;
				Vector3 n = Vector3.zero;
				n[axis] = dir[axis] > 0f ? -1f : 1f;
				hits.Add(new RaycastHit(origin + dir * t, n, t, c));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Stops a fall (dy < 0) of box b, moved by the body `self`, on the highest top of a solid
		// collider under it outside self's hierarchy; a top up to `climb` above b's bottom is
		// stepped onto. True when it lands.
		internal static bool Land(Transform self, Bounds b, ref float dy, float climb)
		{
			Collider ground = null;
			Vector3 min = b.min, max = b.max;
			float best = float.NegativeInfinity;
			foreach (Collider c in Live())
			{
				if (c.isTrigger || c.InHierarchyOf(self)) continue;
				Bounds cb = c.bounds;
				Vector3 cmin = cb.min, cmax = cb.max;
				if (cmin.x >= max.x || cmax.x <= min.x || cmin.z >= max.z || cmax.z <= min.z) continue;
				float top = cmax.y;
				if (top <= min.y + climb && top >= min.y + dy && top > best) { best = top; ground = c; }
			}
			if (ground == null) return false;
			dy = best - min.y;
			return true;
		}

		// The physics step, once per frame after FixedUpdate: bodies move, then trigger messages
		// for every overlap of a trigger with another collider (enter, stay, exit).
		static List<Collider[]> _touching = new List<Collider[]>();

		internal static void StepTriggers()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody rb = o as Rigidbody;
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(Time.deltaTime);
			}
			List<Collider> live = Live();
			Bounds[] bounds = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++) bounds[i] = live[i].bounds;
			List<Collider[]> now = new List<Collider[]>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if ((live[i].isTrigger || live[j].isTrigger) && bounds[i].Intersects(bounds[j]))
						now.Add(new Collider[] { live[i], live[j] });
			List<Collider[]> before = _touching;
			_touching = now;
			foreach (Collider[] p in before)
				if (IndexOf(now, p) < 0 && live.Contains(p[0]) && live.Contains(p[1])) Send("OnTriggerExit", p);
			foreach (Collider[] p in now)
				Send(IndexOf(before, p) < 0 ? "OnTriggerEnter" : "OnTriggerStay", p);
		}

		static int IndexOf(List<Collider[]> pairs, Collider[] p)
		{
			for (int i = 0; i < pairs.Count; i++)
			{
				Collider[] q = pairs[i];
				if ((ReferenceEquals(q[0], p[0]) && ReferenceEquals(q[1], p[1])) || (ReferenceEquals(q[0], p[1]) && ReferenceEquals(q[1], p[0]))) return i;
			}
			return -1;
		}

		static void Send(string message, Collider[] p)
		{
			if (p[0] != null && p[1] != null) p[0].gameObject.SendMessage(message, p[1], SendMessageOptions.DontRequireReceiver);
			if (p[0] != null && p[1] != null) p[1].gameObject.SendMessage(message, p[0], SendMessageOptions.DontRequireReceiver);
		}
	}
}
