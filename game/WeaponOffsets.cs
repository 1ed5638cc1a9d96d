/*
 * Moves a weapon between a resting offset and an aiming offset as the local player presses or
 * releases the accuracy action. Refresh puts the weapon at standardOffset and picks the aiming
 * offset from the weapon's attachments. Initialize subscribes to the local player's actions, and
 * the handler tweens to the matching offset in 0.2 seconds.
 */
using UnityEngine;
using System;

public class WeaponOffsets:
MonoBehaviour
{
	[Serializable]
	public class AccuracyOffset
	{
		public AttachmentModel.AttachmentType	attachmentType;
		public Vector3							offset;
	}

	public WeaponModel.WeaponType	weaponType;
	public Vector3					standardOffset = Vector3.zero;
	public AccuracyOffset[]			accuracyOffsets;
	
	private Vector3					accuracyOffsetPosition = Vector3.zero;
	
	public void Initialize()
	{
		EventManager playerEvents = EventManagerFactory.GetLocalPlayerEventManager();
		playerEvents.AddListener <EventPlayerAction> (OnEventPlayerAction);
	}
	
	public void Refresh(WeaponModel weaponModel) 
	{
		this.transform.localPosition = this.standardOffset;
		this.accuracyOffsetPosition = this.standardOffset;
		
		// The first listed attachment the weapon has wins and ends the search. An Irons entry
		// passed before that is kept as the fallback; with no match at all, aiming uses
		// standardOffset.
		foreach(AccuracyOffset accOffset in this.accuracyOffsets)
		{
			if(weaponModel.hasAttachment[(byte)accOffset.attachmentType])
			{
				this.accuracyOffsetPosition = accOffset.offset;
				break;
			}
			if(accOffset.attachmentType == AttachmentModel.AttachmentType.Irons)
			{
				this.accuracyOffsetPosition = accOffset.offset;
			}
		}
	}
	
	private void OnEventPlayerAction(EventPlayerAction e)
	{
		//Check that, hey, the player is actually moving the scope into place, and not anything else that Input maps to
		if(e.actionId == EventPlayerAction.ActionTypes.Accuracy)
		{
			//Ignore the action while this weapon is not active
			if(!this.gameObject.active)
			{
				return;
			}
			
			bool accIsPressed = e.isKeyDown;
			
			iTween.MoveTo(this.gameObject, iTween.Hash(
													"position", (accIsPressed ? this.accuracyOffsetPosition : this.standardOffset), 
													"time", 0.2f, 
													"isLocal", true));
		}
	}
}
