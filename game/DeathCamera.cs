/*
 * Shows a short death view. On the local player's death it is placed near the killer, or beside
 * the player after a self-kill, and aimed at the body. It then drifts backward more slowly each
 * frame. It hands over to the spectator camera when the drift runs out or a fire key is pressed,
 * and it is hidden on spawn or match end.
 */
using UnityEngine;

public class DeathCamera : MonoBehaviour
{
	public SpectatorCamera spectatorCamera;

    protected bool canMove = false;
    /// <summary>
    /// Drift speed starts at 1 and falls by 1 every 5 seconds, so the view lasts at most 5 seconds.
    /// </summary>
    protected float totalSeconds = 1;

    void Start()
    {
		gameObject.SetActiveRecursively(false);
        camera.enabled = true;
        gameObject.GetComponent<AudioListener>().enabled = true;

		EventManagerFactory.GetEventManager().AddListener<EventMatchOver>(OnEventMatchOver);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<EventDeath>(OnEventDeath);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned);
    }
	
	void OnEventDeath(EventDeath eventData)
	{
		gameObject.SetActiveRecursively(true);

		if (eventData.attackerId != eventData.victimId )
		{
			NetworkPlayer attacker = PhotonHelper.GetPlayer(eventData.attackerId);
			if( attacker != null )
			{
				transform.position = attacker.physicalPlayer.position + Vector3.up*4 + attacker.physicalPlayer.right;
			}
		}
		else
		{
			transform.position = PhotonHelper.LocalPlayer.physicalPlayer.position;
			// Translate moves along this camera's own axes: 4 to the right and 3 up.
			transform.Translate(4f, 3f, 0);
		}

		transform.LookAt(PhotonHelper.LocalPlayer.physicalPlayer.position);
		canMove = false;
		totalSeconds = 1f;
	}

	void OnEventPlayerSpawned(LocalEventPlayerSpawned eventData)
	{
		gameObject.SetActiveRecursively(false);
	}

	void OnEventMatchOver(EventMatchOver eventData)
	{
		gameObject.SetActiveRecursively(false);
	}
	
	void Update()
    {
		transform.position -= transform.forward * Time.deltaTime * totalSeconds;
        totalSeconds -= Time.deltaTime/5;

        // The first frame after each death only drifts, so the fire-key check starts on the next
        // frame.
        if (!canMove)
        {
            canMove = true;
            return;
        }

        if (totalSeconds <= 0 || CustomInput.GetKeyDown(CustomInput.Action.Fire1) || CustomInput.GetKeyDown(CustomInput.Action.Fire2))
        {
			gameObject.SetActiveRecursively(false);
			
			spectatorCamera.Activate();
		}
    }
}
