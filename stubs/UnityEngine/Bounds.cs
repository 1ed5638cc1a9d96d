// Stand-in for Unity's Bounds (axis-aligned box).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 _center, _extents;

		public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 min { get { return _center - _extents; } }
		public Vector3 max { get { return _center + _extents; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			_extents = (max - min) * 0.5f;
			_center = min + _extents;
		}
		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
		public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }

		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, oa = o.min, ob = o.max;
			return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
		}
		public float SqrDistance(Vector3 p)
		{
			Vector3 a = min, b = max, d = Vector3.zero;
			for (int i = 0; i < 3; i++)
				d[i] = p[i] < a[i] ? a[i] - p[i] : (p[i] > b[i] ? p[i] - b[i] : 0f);
			return d.sqrMagnitude;
		}
		// Entry distance along dir and the axis of the entry face (-1 when origin is inside).
		internal bool Slab(Vector3 o, Vector3 dir, out float tmin, out int axis)
		{
			Vector3 a = min, b = max;
			tmin = 0f; axis = -1;
			float tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-12f)
				{
					if (o[i] < a[i] || o[i] > b[i]) return false;
					continue;
				}
				float t1 = (a[i] - o[i]) / dir[i], t2 = (b[i] - o[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			return true;
		}

		public static bool operator ==(Bounds a, Bounds b) { return a._center == b._center && a._extents == b._extents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
		public override bool Equals(object other) { return other is Bounds && this == (Bounds)other; }
		public override int GetHashCode() { return _center.GetHashCode() ^ (_extents.GetHashCode() << 2); }
		public override string ToString() { return "Center: " + _center + ", Extents: " + _extents; }
	}
}
