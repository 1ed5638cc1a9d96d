/*
 * Plays a breathing sound while PlayerController stamina is under 100, louder as stamina falls,
 * and stops it at full stamina.
 */
using UnityEngine;

public class Breathing : MonoBehaviour {
	
	public PlayerController PlayerController;
	private bool _isLocalPlayer;
	
	protected int _playerId = -1;
	protected void SetPlayerId(int id)
	{
		_playerId = id;
	}
	
	// Use this for initialization
	void Start () 
	{
		// The local-player check runs once here, so SetPlayerId must be called before Start.
		_isLocalPlayer = PhotonHelper.LocalPlayer.playerId == _playerId;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if (PlayerController.playerCurrentStamina < 100)
		{
			// At stamina 50, Lerp gives 0.475, times 0.4 is 0.19, and 0.1425 for a remote player.
			audio.volume = Mathf.Lerp(.75f,.2f, PlayerController.playerCurrentStamina/100);
			audio.volume *= 0.4f;
			if (!_isLocalPlayer)
				audio.volume *= 0.75f;
			
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		}
		else
		{
			if (audio.isPlaying)
			{
				audio.Stop();
			}
		}
	}
}
