// Stand-in for Unity's RaycastHit (what a physics query hit).
namespace UnityEngine
{
	public struct RaycastHit
	{
		Vector3 _point, _normal;
		float _distance;
		Collider _collider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			_point = point; _normal = normal; _distance = distance; _collider = collider;
		}

		/// <summary>
		/// These are read-only here, whereas Unity's point, normal and distance also have setters.
		/// </summary>
		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
		public float distance { get { return _distance; } }
		public Collider collider { get { return _collider; } }
	}
}
