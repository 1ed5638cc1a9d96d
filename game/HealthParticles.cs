/*
 * Shows floating damage numbers as particles whenever the local event manager reports player
 * damage, at the victim's "CameraPositions/Spectator" child. Headshots add a particle from the
 * critical emitter. Each digit is stored in a particle's color, and Update fades alpha as the
 * particle's energy drains.
 */
using UnityEngine;

public class HealthParticles : MonoBehaviour {
	public ParticleEmitter criticalParticleEmitter;

	void Start() {
		var localEventManager = EventManagerFactory.GetLocalPlayerEventManager();
		localEventManager.AddListener<EventPlayerDamage>(OnEventPlayerDamage);
	}

	private void OnEventPlayerDamage(EventPlayerDamage e) {
		var player = PhotonHelper.GetPlayer(e.victimId);
		// Skips victims that are unknown or have no physical body.
		if (player == null || player.physicalPlayer == null) {
			return;
		}

		Vector3 offset = player.physicalPlayer.Find("CameraPositions/Spectator").position;

		SpawnNumber((int)e.damage, offset);
		if (e.damageType == EventPlayerDamage.DamageTypes.Head) {
			criticalParticleEmitter.Emit(offset, criticalParticleEmitter.worldVelocity, criticalParticleEmitter.maxSize, criticalParticleEmitter.maxEnergy, Color.white);
		}
	}
	
	private void SpawnRandom() {
		int damamge = Random.Range(1, 120);
		SpawnNumber(damamge, transform.position);
	}

	private void SpawnNumber(int damage, Vector3 position) {
		var damageString = damage.ToString();
		// All digits share one velocity, so the number moves as a group.
		var velocity = new Vector3(Random.Range(-2f, 2f), Random.Range(3.5f, 4.5f), Random.Range(-2f, 2f));
		for (int i=0; i<damageString.Length; i++) {
			int val = int.Parse(damageString.Substring(i, 1));
			// Each digit becomes one particle with red = 0.1*digit and green = 0.1*position. For
			// example, 57 gives (0.5, 0) and (0.7, 0.1).
			particleEmitter.Emit(position, velocity, 0.5f, 2,  new Color(0.1f * val, 0.1f * i, 0f, 0.75f));
		}
	}
	
	private void Update() {
		Particle[] particles = gameObject.particleEmitter.particles;
		for (int i = 0; i < gameObject.particleEmitter.particles.Length; i++) {
			var color = particles[i].color;
			// Alpha is twice the energy, clamped, so a particle stays opaque until energy drops
			// below 0.5. At energy 0.25 the alpha is 0.5.
			color.a = Mathf.Clamp01(particles[i].energy * 2);
			
			particles[i].color = color;
		}
		// The particles property returns a copy, so the edited array must be assigned back.
		gameObject.particleEmitter.particles = particles;
	}
}
