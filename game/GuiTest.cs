/*
 * Sends the game back to the MainMenu_NGUI level when the local player's health goes above 100 or
 * below 0. It checks in every LateUpdate and on each damage event aimed at the local player.
 * GetHealth finds and caches the local player's Health component once PhotonHelper exposes a
 * physical player.
 */
using UnityEngine;

public class GuiTest : MonoBehaviour
{
	
	private Health health;
	
	public void Init()
	{
		try
		{
			// Runs one check immediately and discards any exception it throws.
			this.LateUpdate();
		}
		catch
		{
		}
    }

    void Start()
    {
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(this.OnEventPlayerDamage, true);
    }

    void LateUpdate()
    {
            GetHealth();

            if (this.health == null)
            {
                return;
            }

            // Health of exactly 0 or exactly 100 triggers neither load.
            if (this.health.GetHealth() > 100)
            {
                Application.LoadLevel("MainMenu_NGUI");
            }

            if (this.health.GetHealth() < 0)
            {
                Application.LoadLevel("MainMenu_NGUI");
            }
    }

    void OnEventPlayerDamage(EventPlayerDamage e)
    {
        // Damage to other players is ignored.
        if(e.victimId != PhotonHelper.LocalPlayerId)
        {
            return;
        }

        GetHealth();

        if (this.health == null)
        {
            return;
        }

        if (this.health.GetHealth() > 100)
        {
            Application.LoadLevel("MainMenu_NGUI");
        }

        if (this.health.GetHealth() < 0)
        {
            Application.LoadLevel("MainMenu_NGUI");
        }
    }

    void GetHealth()
    {
        // Once found, the component is reused; until then, each call retries and leaves health
        // null.
        if(this.health == null)
        {
            if (PhotonHelper.LocalPlayer == null)
            {
                return;
            }

            if(PhotonHelper.LocalPlayer.physicalPlayer == null)
            {
                return;
            }

            this.health = PhotonHelper.LocalPlayer.physicalPlayer.GetComponent<Health>();
        }
    }
}
