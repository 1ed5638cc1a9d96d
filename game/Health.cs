/*
 * Holds a player's health, applies damage events to it, plays pain and death sounds and raises the
 * death event. Health lives in a private field that is written only through
 * UnityHelper.MemorySetter and read only through MemoryGetter. A failed write, a mismatch after
 * the first set, or damage that leaves the value unchanged loads the main menu scene. Damage
 * events come from the global event manager and are filtered by victim id, while death events come
 * from this player's own manager. Only the local player's copy raises EventDeath.
 */
using UnityEngine;


public class Health : MonoBehaviour
{
    protected int playerId = -1;

    protected void SetPlayerId(int playerId)
    {
        this.playerId = playerId;
    }

    public AudioClip painSmall;
    public AudioClip painBig;
    public AudioClip dieSound;
    public AudioClip headshot;
    private float health;

    /// <summary>
    /// Pairs with SetHealth, which passes the same two arguments to the setter.
    /// </summary>
    public float GetHealth()
    {
        return UnityHelper.MemoryGetter(health, 97, 7);
    }

    private void SetHealth(float health)
    {
        try
        {
            this.health = UnityHelper.MemorySetter(health, 97, 7);
        }
        catch(System.Exception)
        {
            // Any exception from the setter sends the game back to the main menu.
            Application.LoadLevel("MainMenu_NGUI");
        }
    }

	void Start()
	{
        SetHealth(100.0f);

	    // Round-trips 100 through the setter and the getter. A mismatch loads the main menu.
	    if (GetHealth() != 100.0f)
	    {
            Application.LoadLevel("MainMenu_NGUI");
	    }

		EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
		eventManager.AddListener<EventDeath>(OnEventDeath);
		EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
    }

    /// <summary>
    /// Runs the damage handler and Start once each, discarding exceptions, then sets health to 0.
    /// </summary>
    public void Init()
    {
        try
        {
            OnEventPlayerDamage(null);
        }
        catch
        {
        }
        try
        {
            Start();
        }
        catch
        {
        }
        this.GetHealth();
        SetHealth(0f);
    }

	void OnEventPlayerDamage(EventPlayerDamage damageEvent)
	{
		if(damageEvent.victimId != playerId)
		{
			return;
		}

		// Zero damage stops here, before the round-state check.
		if (damageEvent.damage == 0)
		{
		    return;
		}

		// A player at 0 or below ignores further damage.
		if (GetHealth() > 0.0f)
		{
            // Outside the editor, damage applies only while the round is in progress.
            if (Application.isEditor == false && BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.InProgress)
		    {
		        return;
		    }

            float healthBeforeDamage = GetHealth();
			SetHealth(GetHealth() - damageEvent.damage);

            // Nonzero damage must change the value, so an unchanged reading loads the main menu.
            if (healthBeforeDamage == GetHealth())
            {
                Application.LoadLevel("MainMenu_NGUI");
            }

			if (enabled && GetComponent<AudioSource>().enabled)
			{
				if (damageEvent.damageType == EventPlayerDamage.DamageTypes.Head)
				{
					GetComponent<AudioSource>().clip = headshot;
					GetComponent<AudioSource>().pitch = 1f;
					GetComponent<AudioSource>().volume = 1f;
					GetComponent<AudioSource>().maxDistance = 50f;
					GetComponent<AudioSource>().Play();
				}
				else if (damageEvent.damage >= 10)
				{
					GetComponent<AudioSource>().clip = painBig;
					// For 25 to 100 damage, pitch rises linearly from 0.9 to 1.1. For example, 50
					// gives about 0.967, while 10 gives 0.86.
					GetComponent<AudioSource>().pitch = 0.9f + (((damageEvent.damage - 25) / 75f) * 0.2f);
					GetComponent<AudioSource>().volume = 0.9f;
					GetComponent<AudioSource>().maxDistance = 50f;
					GetComponent<AudioSource>().Play();
				}
				else
				{
					GetComponent<AudioSource>().clip = painSmall;
					// Small hits map above 0.9. For example, 1 gives 0.908 and 9 gives 0.972.
					GetComponent<AudioSource>().pitch = 0.9f + ((damageEvent.damage / 25f) * 0.2f);
					GetComponent<AudioSource>().volume = 0.9f;
					GetComponent<AudioSource>().maxDistance = 50f;
					GetComponent<AudioSource>().Play();
				}
			}

			// Only the owning client's copy clamps health to 0 and raises EventDeath. Other copies
			// simply drop to 0 or below.
			if (playerId == PhotonHelper.LocalPlayer.playerId)
			{
                if (GetHealth() <= 0.0f)
                {
                    SetHealth(0f);
                    new EventDeath(playerId, damageEvent.attackerId, damageEvent.damageType, damageEvent.weaponType);
                }
			}
		}
	}

	protected void OnEventDeath(EventDeath eventDeath)
	{
		// PlayClipAtPoint plays at a fixed position, apart from this object.
		if (dieSound)
		{
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		}
	}
}
