// Stand-in for Unity's Rect (screen rectangle, y down in GUI space).
namespace UnityEngine
{
	public struct Rect
	{
		float _x, _y, _w, _h;

		public Rect(float left, float top, float width, float height) { _x = left; _y = top; _w = width; _h = height; }
		public Rect(Rect source) { _x = source._x; _y = source._y; _w = source._w; _h = source._h; }


		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float width { get { return _w; } set { _w = value; } }
		public float height { get { return _h; } set { _h = value; } }
		public float xMax { get { return _x + _w; } }
		public float yMax { get { return _y + _h; } }
		public Vector2 center
		{
			get { return new Vector2(_x + _w / 2f, _y + _h / 2f); }
			set { _x = value.x - _w / 2f; _y = value.y - _h / 2f; }
		}

		public bool Contains(Vector2 point) { return point.x >= _x && point.x < xMax && point.y >= _y && point.y < yMax; }
		public bool Contains(Vector3 point) { return Contains(new Vector2(point.x, point.y)); }

		public static bool operator ==(Rect a, Rect b) { return a._x == b._x && a._y == b._y && a._w == b._w && a._h == b._h; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
		public override int GetHashCode() { return _x.GetHashCode() ^ (_w.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_h.GetHashCode() >> 1); }
		public override string ToString()
		{
			return string.Format(Mathf.Inv, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _w, _h);
		}
	}
}
