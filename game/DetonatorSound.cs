using UnityEngine;

[RequireComponent (typeof (Detonator))]
public class DetonatorSound : DetonatorComponent {
	/// <summary>
	/// The close detonation sound set.
	/// </summary>
	public AudioClip[] closeDetonationSet;
	
	/// <summary>
	/// The distant detonation sound set.
	/// </summary>
	public AudioClip[] distanceDetonationSet;
	
	/// <summary>
	/// Audiosource to contain selected detonation sound
	/// </summary>
	private AudioSource _audioSource;
	
	/// <summary>
	/// True if particle system is in detonation delay countdown
	/// </summary>
	private bool _insideChainDetonation;
	
	/// <summary>
	/// Current detonation delay counter
	/// </summary>
	private float _chainDetonationIgnitionDelay;
	
	/// <summary>
	/// Index of the selected detonation sound
	/// </summary>
	private int _soundIndex;
	
	/// <summary>
	/// The threshold for when an explosion is considered close i.e. dampen frequencies around the distance
	/// </summary>
	public float closeThreshold = 50F;
	
	/// <summary>
	/// The dampening frequency for an explosion close to the player
	/// </summary>
	public float closeDampening = 0.4F;
	
	/// <summary>
	/// The dampening frequency for an explosion far from the player
	/// </summary>
	public float farDampening = 1F;
	
	/// <summary>
	/// The threshold for when an explosion is considered far i.e. dampen frequencies aroundf the distance
	/// </summary>
	public float farThreshold = 0.5F;
	
	/// <summary>
	/// Maximum distance for audioSource to fire
	/// </summary>
	public float maxDistance = 100F;

	/// <summary>
	/// An existing AudioSource is reused as is; maxDistance is applied only to one this method adds
	/// itself.
	/// </summary>
	public override void Init () {
		_audioSource = audio;
		if (! _audioSource) {
			_audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
			_audioSource.maxDistance = maxDistance;
		}
	}

	/// <summary>
	/// Pitch follows Time.timeScale, so a time scale of 0.5 plays clips at half pitch.
	/// </summary>
	void Update () {
		_audioSource.pitch = Time.timeScale;
		
		// The countdown uses scaled time; once it reaches zero, Explode runs again and plays the
		// sound.
		if (_insideChainDetonation) {
			_chainDetonationIgnitionDelay -= Time.deltaTime;
			if (_chainDetonationIgnitionDelay <= 0) {
				Explode ();
			}
		}
	}
	
	/// <summary>
	/// Called by external objects to fire detonation event
	/// </summary>
	public override void Explode () {
		// Below the required detail level no sound is played at all.
		if (detailThreshold > detail) {
			return;
		}
		
		// A new delay is drawn only on the first call; during a countdown the remaining delay is
		// kept. With min 0.5, max 1.5 and a random value of 0.25, the delay is 0.75 seconds.
		if (!_insideChainDetonation) {
			_chainDetonationIgnitionDelay = explodeDelayMin + Random.value * (explodeDelayMax - explodeDelayMin);
		}
		
		if (_chainDetonationIgnitionDelay <= 0) {
			if (Vector3.Distance(Camera.main.transform.position, transform.position) < closeThreshold) {
				// The random value is scaled by the set size to pick a clip: 0.6 with 5 clips
				// gives index 3.
				_soundIndex = (int)(Random.value * closeDetonationSet.Length);
				_audioSource.PlayOneShot(closeDetonationSet[_soundIndex]);
			} else {
				_soundIndex = (int)(Random.value * distanceDetonationSet.Length);
				_audioSource.PlayOneShot(distanceDetonationSet[_soundIndex]);
			}
			// Clearing the flag lets the next Explode call draw a fresh delay.
			_insideChainDetonation = false;
			_chainDetonationIgnitionDelay = 0;
		} else {
			_insideChainDetonation = true;
		}
	}

	public void Reset () {
	}
}
