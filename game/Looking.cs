/*
 * Twists the back bones to follow the camera, moves the first-person camera anchor to the head,
 * then repositions this player's hit boxes. Camera events store the latest angles, and LateUpdate
 * applies them after animation each frame.
 */
using UnityEngine;

public class Looking : MonoBehaviour
{
    protected Transform head;
	public Transform[] backTransforms;
	public Transform _headNub;
	public float pitchOffset = -10f;
	
	private Vector2 mouseDelta = Vector2.zero;
	
	protected int playerId = -1;

	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}
	
	void Start()
	{
		EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
		eventManager.AddListener<EventCameraMoved>(OnEventCameraMoved);
		head = transform.root.FindChild ("CameraPositions/FirstPerson");
	}
	
	
	void OnEventCameraMoved(EventCameraMoved eventCameraMoved)
	{
		mouseDelta = new Vector2(eventCameraMoved.directionX,eventCameraMoved.directionY);
	}
	
	void LateUpdate()
	{
		// Angles of 180 or more wrap to negative. For example, 350 becomes -10, which gives 1.5
		// here and -8.5 after pitchOffset.
		float wrappedFacingValue = mouseDelta.x >= 180f ? mouseDelta.x - 360f : mouseDelta.x;
		float rightMuscleModifier = wrappedFacingValue *= -0.15f;
		
		rightMuscleModifier += pitchOffset;

		Vector3 lookPos = new Vector3(0, Mathf.Clamp(rightMuscleModifier, -89f, 89f), 0);
		foreach (Transform backTransform in backTransforms)
		{
			// RotateTowards limits the turn to the modifier in degrees. A negative limit turns
			// away from the target.
			Quaternion rotation = Quaternion.RotateTowards(backTransform.localRotation, Quaternion.LookRotation(Vector3.left), rightMuscleModifier);
			// NaN results are skipped, keeping the previous rotation.
			if (!float.IsNaN(rotation.x))
			{
				backTransform.localRotation = rotation;
			}
		}

        head.position = _headNub.transform.position;
        head.position += new Vector3(0, -0.1f, 0);

		// Runs last, so the hit boxes follow the bones as posed this frame.
		HitBoxManager.UpdateHitBoxPositions(playerId);
	}
}
