// Stand-in for Unity's Ray (origin and unit direction).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _origin, _direction;

		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

		/// <summary>
		/// Read-only in this stub, unlike Unity, where origin and direction can also be set.
		/// </summary>
		public Vector3 origin { get { return _origin; } }
		public Vector3 direction { get { return _direction; } }
		public override string ToString() { return "Origin: " + _origin + ", Dir: " + _direction; }
	}
}
