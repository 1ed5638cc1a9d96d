/*
 * Rolls the camera around its forward axis in step with the local player's walk animation, twice
 * as far while sprinting. The animation component is found after the local player spawns; until
 * then LateUpdate does nothing.
 */
using UnityEngine;

public class CameraWobble : MonoBehaviour
{
	public float wobbleFactor = 10.0f;

	protected CharacterAnimation cAnimation;
	protected bool sprinting = false;
	// Use this for initialization

    void Start()
    {
        EventManager e = EventManagerFactory.GetLocalPlayerEventManager();
        e.AddListener<LocalEventPlayerSpawned>(AfterEventPlayerSpawned, true);
        e.AddListener<EventPlayerAction>(OnEventPlayerAction);
    }

    void AfterEventPlayerSpawned(LocalEventPlayerSpawned e)
    {
        Transform graphics = PhotonHelper.LocalPlayer.physicalPlayer;
        cAnimation = graphics.FindChild("Graphics").GetChild(0).GetComponent<CharacterAnimation>();
    }

	void OnEventPlayerAction(EventPlayerAction e)
	{
		if( e.actionId == EventPlayerAction.ActionTypes.Sprinting)
		{
			sprinting = e.isKeyDown;
		}
	}
	
	// Update is called once per frame

    void LateUpdate()
    {
        if (cAnimation == null)
        {
            return;
        }

        float wobbleTime = cAnimation.GetNormalizedWalkTime();
        // Maps walk time to a roll between -0.5 and 0.5. Time 0 gives 0, 0.25 gives -0.5 and 0.75
        // gives 0.5, so with factor 10 the roll swings ±5 degrees once per walk cycle.
        float wobbleAmount = Mathf.PingPong((wobbleTime + 0.75f) * 2, 1) - 0.5f;

		if(sprinting)
		{
			wobbleAmount *= 2;
		}
		
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, wobbleAmount * wobbleFactor));
    }
}
