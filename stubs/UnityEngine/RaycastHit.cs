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

		public Vector3 point { get { return _point; } set { _point = value; } }
		public Vector3 normal { get { return _normal; } set { _normal = value; } }
		public float distance { get { return _distance; } set { _distance = value; } }
		public Collider collider { get { return _collider; } }
		public Transform transform { get { return _collider == null ? null : _collider.transform; } }
		public Rigidbody rigidbody { get { return _collider == null ? null : _collider.attachedRigidbody; } }
	}
}
