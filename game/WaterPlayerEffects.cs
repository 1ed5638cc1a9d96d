/*
 * Plays water effects for Player-tagged colliders in this trigger. A first entry splashes at the
 * player and starts a per-player coroutine that, each frame until the player leaves, moves the
 * shared effects root under them, emits standing particles and adds a walking splash after
 * movement. splashedPlayers is the shared state: entry adds a player once, exit removes them, and
 * the coroutine ends when its player is gone from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaterPlayerEffects : MonoBehaviour
{
	public ParticleEmitter[] soldierImpactParticleEmitters;
	public AudioSource soldierImpactAudioSource;
	public ParticleEmitter[] soldierStandingInWaterEmitters;
	public ParticleEmitter[] soldierWalkingInWaterEmitters;
	public AudioSource soldierInWaterAudioSource;
	public GameObject waterEffectsRoot;
	private List<Transform> splashedPlayers = new List<Transform>();

	void OnTriggerEnter( Collider collider )
	{
		if ( collider.tag == "Player" )
		{
			if ( !splashedPlayers.Contains( collider.transform ) )
			{
				splashedPlayers.Add( collider.transform );
		
				this.Splash( collider.transform.position );
				StartCoroutine( StandingInWater( collider.transform ) );
			}
		}
	}

	void OnTriggerExit( Collider collider )
	{
		if ( collider.tag == "Player" )
		{
			if ( splashedPlayers.Contains( collider.transform ) )
			{
				splashedPlayers.Remove( collider.transform );
			}
		}
	}

	private void Splash( Vector3 instigatorPosition )
	{
		// Only x and z follow the player; the root keeps its own height.
		waterEffectsRoot.transform.position = new Vector3( instigatorPosition.x, waterEffectsRoot.transform.position.y, instigatorPosition.z );
		soldierImpactAudioSource.Play();
		foreach ( ParticleEmitter emitter in soldierImpactParticleEmitters )
			emitter.Emit( (int)emitter.maxEmission );
	}

	private IEnumerator StandingInWater( Transform instigator )
	{
		Vector3 lastPosition = instigator.position;

		while ( splashedPlayers.Contains( instigator ) )
		{
			if ( !instigator || !waterEffectsRoot || !waterEffectsRoot.transform )
			{
				splashedPlayers.Remove( instigator );
				// continue re-tests the loop condition, now false, so the coroutine ends at once
				// when the player or root has been destroyed.
				continue;
			}

			waterEffectsRoot.transform.position = new Vector3(instigator.position.x, waterEffectsRoot.transform.position.y, instigator.position.z );

			// Check to see if we're walking in the water
			Vector3 distance = instigator.position - lastPosition;
			// sqrMagnitude above 1 means the player moved over 1 unit since the last splash; an
			// offset of (1, 0, 0.5) gives 1.25 and splashes, while (0.8, 0, 0.5) gives 0.89 and
			// does not.
			if ( distance.sqrMagnitude > 1 )
			{
				Vector3 position = instigator.transform.position;
				lastPosition = position;
	
				soldierInWaterAudioSource.pitch = UnityEngine.Random.Range( 0.9f, 1.0f );
				soldierInWaterAudioSource.PlayOneShot( soldierInWaterAudioSource.clip );
	
				foreach ( ParticleEmitter emitter in soldierWalkingInWaterEmitters )
					emitter.Emit( (int)emitter.maxEmission );
			}

			// Stand in the water no matter what
			foreach ( ParticleEmitter emitter in soldierStandingInWaterEmitters )
				emitter.Emit( (int)emitter.maxEmission );

			yield return null;
		}
	}
}
