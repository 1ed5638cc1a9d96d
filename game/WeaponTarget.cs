/*
 * Turns this object with the player's camera movement events, setting local Euler angles from
 * directionX about x or directionY about y, depending on doDirectionX.
 */
using UnityEngine;

public class WeaponTarget :
MonoBehaviour
{
	public bool					doDirectionX;

	protected int							playerId = -1;

	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	void Start()
	{
		EventManager playerEvents = 
			EventManagerFactory.GetEventManager(playerId);
		playerEvents.AddListener<EventCameraMoved>(OnEventCameraMoved);
	}

	private void OnEventCameraMoved(EventCameraMoved e)
	{
		if (this.transform == null) { return; }
		
		if(this.doDirectionX)
		{
			this.transform.localEulerAngles = new Vector3(e.directionX, 0, 0);
		}
		
		else
		{
			this.transform.localEulerAngles = new Vector3(0, e.directionY, 0);
		}
	}
}
