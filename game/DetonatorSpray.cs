using UnityEngine;

[RequireComponent (typeof (Detonator))]
public class DetonatorSpray : DetonatorComponent {
	/// <summary>
	/// Particle GameObject prefab
	/// </summary>
	public GameObject particle;
	
	/// <summary>
	/// Spawning radius for particle
	/// </summary>
	public float particleRadius;
	
	/// <summary>
	/// Maximum amount of particles to use
	/// </summary>
	public int maxAmount = 10;
	
	/// <summary>
	/// Delay timer active
	/// </summary>
	private bool _insideChainDetonation;
	
	/// <summary>
	/// Current delay timer counter
	/// </summary>
	private float _chainDetonationIgnitionDelay;
	
	/// <summary>
	/// Minimum size of particle
	/// </summary>
	public float scaleMin = 1F;
	
	/// <summary>
	/// Maximum size of particle
	/// </summary>
	public float scaleMax = 1F;
	
	/// <summary>
	/// Current size of particle
	/// </summary>
	private float _currentScale;

	public override void Init () {
	}

	void Update () {
		if (_insideChainDetonation) {
			_chainDetonationIgnitionDelay -= Time.deltaTime;
			if (_chainDetonationIgnitionDelay <= 0) {
				Explode ();
			}
		}
	}

	/// <summary>
	/// Uses the same delay pattern as the sound component: a delay is drawn once, then Update
	/// counts it down.
	/// </summary>
	public override void Explode () {
		if (!_insideChainDetonation) {
			_chainDetonationIgnitionDelay = explodeDelayMin + Random.value * (explodeDelayMax - explodeDelayMin);
		}
		if (_chainDetonationIgnitionDelay <= 0) {
			// The count is truncated: detail 0.5 with maxAmount 10 spawns 5, and detail below 0.1
			// spawns none.
			int detonationSplitAmount = (int)((detail) * maxAmount);
			for (int i = 0; i < detonationSplitAmount; ++i) {
				// Each spawn sits on a sphere of radius particleRadius times size, and that
				// offset's direction is also its launch direction.
				Vector3 randomSpherePos = Random.onUnitSphere * (particleRadius * size);
				Vector3 sphereVelocity = new Vector3(velocity.x * size,velocity.y * size,velocity.z * size);
				GameObject currentParticle = Instantiate(particle, transform.position + randomSpherePos, transform.rotation) as GameObject;
				// Particles are parented so they follow the detonator's transform.
				currentParticle.transform.parent = transform;
				
				_currentScale = scaleMin + Random.value * (scaleMax - scaleMin);
				_currentScale *= size;
				currentParticle.transform.localScale = new Vector3(_currentScale,_currentScale,_currentScale);
				
				// With velocity (15,15,15) and size 2, a particle launched straight up moves at
				// 30.
				currentParticle.rigidbody.velocity = Vector3.Scale(randomSpherePos.normalized, sphereVelocity);
				
				// Each particle lives for duration times durationRandom seconds.
				Destroy (currentParticle, duration * durationRandom);
			}
			// Cleared after the loop, so a spray that spawns nothing still ends the countdown.
			_insideChainDetonation = false;
			_chainDetonationIgnitionDelay = 0;
		} else {
			_insideChainDetonation = true;
		}
	}

	public void Reset () {
		// Unity calls Reset in the editor when the component is added or reset; this sets 15 on
		// each axis.
		velocity = new Vector3(15F, 15F, 15F);
	}
}
