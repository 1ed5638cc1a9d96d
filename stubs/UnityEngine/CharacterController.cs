// Stand-in for Unity's CharacterController: an upright capsule moved by Move that lands on colliders below.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;

		Vector3 _velocity;
		CollisionFlags _flags;

		public Vector3 velocity { get { return _velocity; } }

		internal override Bounds WorldBounds()
		{
			return UprightBox(center, new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius));
		}

		// Moves by motion; the downward part stops on top of a solid collider beneath (or steps up
		// onto one up to stepOffset higher).
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Bounds b = bounds;
			b.center += new Vector3(motion.x, 0f, motion.z);
			_flags = CollisionFlags.None;
			if (motion.y < 0f && Physics.Land(transform, b, ref motion.y, Mathf.Max(stepOffset, 0.001f))) _flags = CollisionFlags.Below;
			transform.position = start + motion;
			float dt = Time.deltaTime;
			_velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
			return _flags;
		}

	}

}
