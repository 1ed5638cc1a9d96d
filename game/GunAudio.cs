/*
 * Plays weapon sounds in response to a player's weapon events. Start subscribes to that player's
 * event manager, and only for the clips that are assigned. Reload audio is pitched to fit the
 * reload time. Shot audio is delayed by a coroutine, and the shot picks its clip from a silencer
 * flag that the fire handler sets first and the coroutine reads later.
 */
using UnityEngine;
using System.Collections;

public class GunAudio : MonoBehaviour {

	public AudioClip singleShotAudio;
	public AudioClip silencedShotAudio;
	public AudioClip reloadAudio;
	public AudioClip selectAudio;
	public AudioClip putAwayAudio;
	
	public float fireDelayAudio;
	
	int m_lastFrameFired = 0;
	
	bool m_silenced = false;
	
	/// <summary>
	/// Stays -1 unless SetPlayerId runs before Start, because Start reads it once to choose the
	/// event manager.
	/// </summary>
	protected int m_playerId = -1;
	
	protected void SetPlayerId ( int playerId )
	{
		m_playerId = playerId;
	}
	
	void Start () 
	{
		EventManager eventManager = EventManagerFactory.GetEventManager( m_playerId );
		if ( reloadAudio )
		{
			eventManager.AddListener<LocalEventWeaponReload>( OnLocalEventWeaponReload );
		}
		
		if ( singleShotAudio )
		{
			eventManager.AddListener<LocalEventWeaponFire>( OnLocalEventWeaponFire );
		}
		
		// The switch listener needs both clips, because it plays one clip on select and the other
		// on put-away.
		if ( selectAudio && putAwayAudio )
		{
			eventManager.AddListener<LocalEventWeaponSwitch> ( AfterLocalEventWeaponSwitch , true );
		}
	}
	
	void OnLocalEventWeaponReload ( LocalEventWeaponReload eventObject )
	{
		if (  !gameObject.active )
		{
			return;
		}
		
		// Pitch stretches the clip to span the reload: a 2 s clip with a 2.5 s reload plays at
		// pitch 0.8 and lasts 2.5 s.
		audio.pitch = reloadAudio.length / eventObject.weaponModel.GetReloadTime() ;
		audio.volume = 1f;
		audio.PlayOneShot ( reloadAudio );
	}
	
	void AfterLocalEventWeaponSwitch ( LocalEventWeaponSwitch eventObject ) 
	{
		if ( !gameObject.active )
		{
			return;
		}
		
		audio.volume = 0.6f; 
		audio.pitch = 1f;
		
		if ( eventObject.activate )
		{
			audio.PlayOneShot ( selectAudio );
		}
		else
		{
			audio.PlayOneShot ( putAwayAudio );
		}
	}
	
	void OnLocalEventWeaponFire ( LocalEventWeaponFire eventObject )
	{
		if (  !gameObject.active )
		{
			return;
		}
		
		// Extra fire events in the same frame are ignored, so at most one shot sound starts per
		// frame.
		if ( m_lastFrameFired == Time.frameCount )
		{
			return;
		}
		
		// This is stored in a field rather than passed along, so a later fire event within the
		// delay changes which clip a pending coroutine plays.
		m_silenced = eventObject.weaponModel.hasAttachment[(byte)AttachmentModel.AttachmentType.Silencer] || eventObject.weaponModel.hasAttachment[(byte)AttachmentModel.AttachmentType.SilencerMP7] || eventObject.weaponModel.hasAttachment[(byte)AttachmentModel.AttachmentType.SilencerPistol];
		m_lastFrameFired = Time.frameCount;
		
		StartCoroutine( FireCoroutine() );
	}
	
	IEnumerator FireCoroutine ()
	{
		yield return new WaitForSeconds( fireDelayAudio );
		
		audio.volume = 0.6f;
		audio.pitch = 1f;
		
		if ( m_silenced )
		{
			audio.PlayOneShot ( silencedShotAudio );
		}
		else
		{
			audio.PlayOneShot ( singleShotAudio );
		}
	}
}
