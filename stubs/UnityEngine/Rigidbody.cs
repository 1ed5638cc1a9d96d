// Stand-in for Unity's Rigidbody: velocity and gravity integrated in the physics step, landing on colliders below.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// One physics step of dt: gravity, drag, move; a fall stops on the top of a solid collider.
		internal void Step(float dt)
		{
			if (isKinematic || dt <= 0f) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if (drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
			Vector3 motion = velocity * dt;
			Collider own = GetComponent<Collider>();
			Bounds b = own != null ? own.bounds : new Bounds(transform.position, Vector3.zero);
			b.center += new Vector3(motion.x, 0f, motion.z);
			if (motion.y < 0f && Physics.Land(transform, b, ref motion.y, 0.001f)) velocity = Vector3.zero;
			transform.position += motion;
		}
	}
}
