// Stand-in for Unity's legacy particles (ParticleEmitter, Particle, ParticleAnimator): counts what was emitted, particles age by Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
		public float rotation;
		public float angularVelocity;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
		public float minEnergy = 3, maxEnergy = 3;
		public float minEmission = 50, maxEmission = 50;
		public float emitterVelocityScale = 0.05f;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public bool useWorldSpace = true;
		public bool rndRotation;
		public float angularVelocity, rndAngularVelocity;
		List<Particle> m_Live = new List<Particle>();
		float m_At;

		// Ages the live particles to the current Time.time and drops the dead ones.
		List<Particle> Live()
		{
			float dt = Time.time - m_At;
			m_At = Time.time;
			if (dt <= 0 && m_Live.Count == 0) return m_Live;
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

		public int particleCount { get { return Live().Count; } }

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

		public void Emit() { Emit(Mathf.RoundToInt((minEmission + maxEmission) * 0.5f)); }

		public void Emit(int count)
		{
			Vector3 vel = worldVelocity + transform.rotation * localVelocity;
			float energy = (minEnergy + maxEnergy) * 0.5f, size = (minSize + maxSize) * 0.5f;
			for (int i = 0; i < count; i++) Emit(transform.position, vel, size, energy, Color.white);
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { Emit(pos, velocity, size, energy, color, 0, 0); }

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			Live().Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, startEnergy = energy, color = color, rotation = rotation, angularVelocity = angularVelocity });
		}

		public void ClearParticles() { Live(); m_Live = new List<Particle>(); }

		public void Simulate(float deltaTime) { m_At -= deltaTime; Live(); }
	}

	public sealed class ParticleAnimator : Component
	{
		public bool doesAnimateColor = true;
		public Color[] colorAnimation = new Color[5];
		public Vector3 worldRotationAxis, localRotationAxis, rndForce, force;
		public float sizeGrow;
		public float damping = 1;
		public bool autodestruct;
	}
}
