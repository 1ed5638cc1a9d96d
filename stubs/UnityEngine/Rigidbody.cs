// Stand-in for Unity's Rigidbody: velocity and gravity integrated in the physics step, landing on colliders below.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool freezeRotation;

		// A force on a body of mass 1 over one physics step.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }

		// One physics step of dt: gravity, move; a fall stops on the top of a solid collider.
		internal void Step(float dt)
		{
			if (dt <= 0f) return;
			velocity += Physics.gravity * dt;
			Vector3 motion = velocity * dt;
			Collider own = GetComponent<Collider>();
			Bounds b = own != null ? own.bounds : new Bounds(transform.position, Vector3.zero);
			b.center += new Vector3(motion.x, 0f, motion.z);
			if (motion.y < 0f && Physics.Land(transform, b, ref motion.y, 0.001f)) velocity = Vector3.zero;
			transform.position += motion;
		}
	}
}
