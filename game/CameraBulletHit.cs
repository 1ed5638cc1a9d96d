/*
 * Shows a vignette with blur and chromatic aberration when the local player is damaged. Damage,
 * death and spawn listeners are added only when the local player's EventPlayerJoined arrives.
 * Damage sets a countdown that Update runs down, death disables the component, and a spawn
 * re-enables it with both effects off.
 */
using UnityEngine;

public class CameraBulletHit : MonoBehaviour 
{
	public Vignetting vignettingEffect;
	public GrayscaleEffect grayscaleEffect;
	
	float effectTimeLeft;
	
	// Use this for initialization
	void Start () 
	{
		EventManager localEventManager = EventManagerFactory.GetEventManager();
		localEventManager.AddListener<EventPlayerJoined>(OnEventPlayerJoined);
	}
	
	void OnEventPlayerJoined(EventPlayerJoined e)
	{
		if (PhotonHelper.LocalPlayer == null || e.playerId != PhotonHelper.LocalPlayer.playerId)
			return;
		
		EventManager localEventManager = EventManagerFactory.GetEventManager(PhotonHelper.LocalPlayer.playerId);
		localEventManager.AddListener<EventDeath>(OnEventDeath);
		localEventManager.AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned);
		
		EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(AfterEventPlayerDamage, true);
	}
	
	void OnEventPlayerSpawned(LocalEventPlayerSpawned e)
	{
		enabled = true;
		grayscaleEffect.enabled = false;
		vignettingEffect.enabled = false;
	}
	
	//fired after all other listeners have processed the event
	void AfterEventPlayerDamage(EventPlayerDamage e)
	{
		if (PhotonHelper.LocalPlayer == null || e.victimId != PhotonHelper.LocalPlayer.playerId)
			return;
		
		// Without shader support, neither the effect nor the countdown starts.
		if (!vignettingEffect.vignetteShader.isSupported)
			return;
		
		// Damage 0 gives 1 s, 25 gives 2.5 s, and 50 or more gives 4 s; Max stops a weaker hit
		// from shortening a longer effect that is still running.
		float effectDuration = Mathf.Lerp(1.0f, 4.0f, Mathf.Clamp01( e.damage / 50.0f ));
		effectTimeLeft = Mathf.Max(effectTimeLeft, effectDuration);
		
		enabled = true;
		vignettingEffect.enabled = true;
		
		if (!PhotonHelper.LocalPlayer.IsAlive)
		{
			Health health = PhotonHelper.LocalPlayer.physicalPlayer.GetComponent<Health>();
			if (health.GetHealth() <= 25)
			{
				grayscaleEffect.enabled = true;
			}
		}
	}
	
	void OnEventDeath(EventDeath e)
	{
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		effectTimeLeft -= Time.deltaTime;
		
		if (effectTimeLeft <= 0)
		{
			vignettingEffect.enabled = false;
		}
		else
		{
			// The aberration swings with a sine and shrinks as time runs out, while the blur stays
			// at 1.5 until the last second and then fades.
			vignettingEffect.chromaticAberration = Mathf.Sin(Time.time * 6) * (effectTimeLeft * 20);
			vignettingEffect.blur = Mathf.Min(effectTimeLeft,1.0f) * 1.5f;
		}
	}
}
