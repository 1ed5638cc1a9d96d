// Stand-in for Unity's legacy particles (ParticleEmitter, Particle): counts what was emitted; particles age by Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float size;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public float maxSize = 0.1f;
		public float maxEnergy = 3;
		public float maxEmission = 50;
		public Vector3 worldVelocity;
		List<Particle> m_Live = new List<Particle>();
		float m_At;

		// The live particles aged to the current Time.time, the dead ones dropped.
		List<Particle> Live()
		{
			float dt = Time.time - m_At;
			m_At = Time.time;
			List<Particle> live = new List<Particle>();
			foreach (Particle p in m_Live)
			{
				Particle q = p;
				q.energy -= dt;
				q.position += q.velocity * dt;
				if (q.energy > 0) live.Add(q);
			}
			m_Live = live;
			return live;
		}

		public Particle[] particles
		{
			get { return Live().ToArray(); }
			set
			{
				Live();
				m_Live = new List<Particle>();
				if (value != null)
					foreach (Particle p in value)
						if (p.energy > 0) m_Live.Add(p);
			}
		}

		public void Emit(int count)
		{
			// Particles get exactly maxSize and maxEnergy, unlike Unity's legacy emitter, which
			// picks size and energy at random between its min and max.
			for (int i = 0; i < count; i++) Emit(transform.position, worldVelocity, maxSize, maxEnergy, Color.white);
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Live().Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color });
		}
	}
}
