/*
 * Smooths the position of a remote player's character toward positions reported over the network.
 * Start removes the component from the local player's object, then subscribes to that player's
 * moved event; each event extrapolates the reported position by ping and current velocity. Small
 * differences are ignored, large or blocked ones trigger an OnTeleport broadcast to the root
 * object, and the rest start an ErrorCorrection coroutine that moves the transform in fixed-update
 * steps. capsuleHitSomething, using layerMask, stops a correction step that would overlap
 * geometry, and StopAllCoroutines ensures only one correction runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Collections.Generic;




public class PhotonInterpolatedTransform : MonoBehaviour
{
	protected CharacterController character_controller;
	protected NormalCharacterMotor normal_character_motor;
	protected NetworkPlayer network_player;
	public LayerMask layerMask;
	private Vector3 lastFrameAddition;
	private int usedLogic=0;
	/// <summary>
	/// Starts at -1; SetPlayerId must run before Start, because Start uses it for the local-player
	/// check, the player lookup and the event subscription.
	/// </summary>
	protected int playerId = -1;
	/// <summary>
	/// Used both as extra radius in the overlap check and as the upward lift added to each
	/// correction step.
	/// </summary>
	protected float capsuleFricktion = 0.05f;
    protected void SetPlayerId(int newId)
    {
        playerId = newId;
    }
	
	void Start()
	{
		// destroy comp on own gameobject
        if (playerId == PhotonHelper.LocalPlayerId)
        {
            // Removes only this component; the local player's own motion is not interpolated.
            Destroy(this);
            return;
        }

		character_controller = GetComponent<CharacterController>();
		normal_character_motor = GetComponent<NormalCharacterMotor>();
		network_player = PhotonHelper.GetPlayer(playerId);

		
		// register for network player moved event
		EventManager e = EventManagerFactory.GetEventManager(playerId);
		e.AddListener<EventPlayerMoved>(OnEventPlayerMoved);	
	}



	void OnEventPlayerMovedExperimental(EventPlayerMoved eventPlayerMoved)
	{
        // stop if we have no character controller or network player
        if (character_controller == null || network_player == null || network_player.IsInactive)
            return;

		Vector3 velocityDiff = (character_controller.velocity)*.5f;
		velocityDiff.y = 0.0f;
		
		int ping = Mathf.Clamp(network_player.ping,0,1000); 
		
		Vector3 positionDiff =    (ping / 1000.0f)  * velocityDiff ;
		
		Vector3 distanceWeShouldBeAt = eventPlayerMoved.position +  positionDiff;
		
		
		float velocityDiffMag = positionDiff.magnitude;
		
		if (velocityDiffMag <= .25f)
			return;
		
		//raycast against static objects starting at the player comming to the final destination.
		
		
		
		RaycastHit raycast_hit;
		
		bool somethingHit = Physics.Raycast(transform.position+new Vector3(0,0.5f,0),	(distanceWeShouldBeAt - transform.position).normalized, out raycast_hit, (distanceWeShouldBeAt-transform.position).magnitude);
		
		
		if (somethingHit)
		{
			usedLogic = 1;
		}
			
		//raycast backwards from the final destination to the player
		bool somethingHitSomethingWeCanUse2 = Physics.Raycast(distanceWeShouldBeAt + new Vector3(0,0.5f,0),	-(distanceWeShouldBeAt - transform.position).normalized,(distanceWeShouldBeAt-transform.position).magnitude);
		if (somethingHit)
			usedLogic = 2;
		
		
		if (somethingHit && !somethingHitSomethingWeCanUse2)
		{
			Vector3 minstDiff = new Vector3();
			for (int numberOfSteps = 10,step=0;capsuleHitSomething(minstDiff) && step <= numberOfSteps || step == 0;step++)
				minstDiff = 	transform.position +  (raycast_hit.point - transform.position) * ((float)(numberOfSteps - step) / (float)numberOfSteps)
									- new Vector3(0,0.5f,0);
			distanceWeShouldBeAt = minstDiff;
			
		}
		
		lastFrameAddition = distanceWeShouldBeAt+new Vector3(0,.5f,0);
		
		bool recalibrate = velocityDiffMag >= 10.0f ||  somethingHitSomethingWeCanUse2 ;
		StopAllCoroutines();
		if (!recalibrate)
            StartCoroutine(ErrorCorrection(positionDiff, velocityDiffMag / 2.0f));
		else
		{
		    transform.root.BroadcastMessage("OnTeleport",distanceWeShouldBeAt);
		}
	}
	
	void OnEventPlayerMoved(EventPlayerMoved eventPlayerMoved)
	{
        // stop if we have no character controller or network player
        if (character_controller == null || network_player == null || network_player.IsInactive)
            return;
		
        // get new client position (simplify new vectors somewhere)   pos + velocity * magicpingvalue.
        Vector3 target_position = eventPlayerMoved.position;
        // Half the controller's velocity, flattened so extrapolation never moves the target up or
        // down.
        Vector3 velocity = character_controller.velocity*.5f;
        velocity.y = 0.0f;
		// Extrapolates by ping in seconds: with ping 200 and halved velocity (2,0,0), the target
		// moves 0.4 units along x.
		target_position += ((float)network_player.ping / 1000.0f) * velocity;
        Vector3 positionDiff = target_position - transform.position;
		float velocityDiffMag = positionDiff.magnitude;
		//if the velocityDiffMag is .25 or smaller , dont use own client , cuz perhaps hes not moving.
		if (velocityDiffMag <= .25f)
			return;
		
		
		
		// Teleports when the gap is 10 units or more, or when a ray from 0.5 units above the
		// current position toward the target hits something within the gap distance; this raycast
		// uses the default raycast layers, not layerMask.
		bool rcast = velocityDiffMag >= 10.0f || Physics.Raycast(transform.position+new Vector3(0,0.5f,0), positionDiff.normalized, velocityDiffMag);
		// Cancels any running correction so a new event never overlaps an older one.
		StopAllCoroutines();
		// Duration is half the distance, so corrections always move at 2 units per second: a 3
		// unit gap takes 1.5 seconds.
		if (!rcast)
        	StartCoroutine(ErrorCorrection(positionDiff, velocityDiffMag / 2.0f));
		else
		{
		    transform.root.BroadcastMessage("OnTeleport",target_position);
		}
	}
	
	IEnumerator ErrorCorrection(Vector3 toCorrect, float durationTime)
	{
		Vector3 startPosition = transform.position;
		Vector3 destinationPosition = startPosition+toCorrect;
		float elapsedTime = 0;
		// Per-step move for one physics step: toCorrect (3,0,0) over 1.5 seconds with
		// fixedDeltaTime 0.02 gives (0.04,0,0), then 0.05 is added upward.
		Vector3 stepSize = toCorrect/durationTime*Time.fixedDeltaTime;
		stepSize +=			new Vector3(0,capsuleFricktion,0);
		
		while(elapsedTime < durationTime)
		{
			
			Debug.DrawLine(startPosition,destinationPosition);
			Vector3 fixedStep = transform.position+stepSize;
			// Stops the whole correction at the first step that would overlap geometry, leaving
			// the transform at its last free position.
			if (capsuleHitSomething(fixedStep))
				break;
			transform.position = fixedStep;
			// Time advances by fixedDeltaTime because the loop yields once per physics step,
			// giving about durationTime/fixedDeltaTime steps.
			elapsedTime += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
	}
	
	bool capsuleHitSomething(Vector3 toCheck)
	{
		// Tests a sphere of radius 1.05 centered 1 unit above the point against layerMask only.
		return Physics.CheckSphere(toCheck+new Vector3(0,1,0),1.0f+capsuleFricktion,(int)layerMask);
	}
	
	IEnumerator ErrorCorrectionOld(Vector3 toCorrect, float durationTime)
	{
		
		float elapsedTime = 0;
		
		Vector3 correctionVelocity = Vector3.zero;
		float speedModifier = Time.deltaTime;
		Vector3 oldPosition = Vector3.zero;
		Vector3 startPosition = transform.position;
		Vector3 destinationPosition = startPosition+toCorrect;
		Vector3 normalizedFromRay = toCorrect.normalized;
		
		while(elapsedTime < durationTime)
		{
			Debug.DrawLine(startPosition,destinationPosition);
			Vector3 correction = Easing.OutQuad(elapsedTime,Vector3.zero, toCorrect, durationTime);
			Vector3 velocity = (correction - oldPosition);
			oldPosition = correction;
			
			Vector3 delta = transform.position + velocity;
			
			
			float distance = velocity.magnitude;
			
			
			if (distance < .01f)
				elapsedTime = durationTime;
          	else
			{
				//start 2 centimeters higher
				float raisedFrom2Cm = Mathf.Min(.02f,distance);
				Vector3 newStartPos = transform.position+new Vector3(0,.02f,0);
				                          
				//SOFT DOWNHILL WALK : do a raycast, and if its colliding then raise the destination by the distance, and try again and only if no coll then take it , otherwise take the original
				
				delta += new Vector3(0,raisedFrom2Cm,0);
				
				Ray ray1 = new Ray(newStartPos, (delta-newStartPos).normalized);
				
				bool firstIteration = Physics.Raycast(ray1, distance*2.0f, (int)layerMask);
				bool alien = true;
				
		
				if (firstIteration)
				{
					//try to check if we can raise this guy higher 
					delta += new Vector3(0,distance,0);
					ray1 = new Ray(newStartPos, (delta-newStartPos).normalized);
					alien = Physics.Raycast(ray1, distance*2.0f, (int)layerMask);
					
				}
					
				if (!firstIteration || !alien)
					transform.position = delta;
				
              	elapsedTime += Time.deltaTime;
         		yield return new WaitForFixedUpdate();
          	}
      	}
		
    }
	
}
