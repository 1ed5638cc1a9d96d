/*
 * Turns mouse movement into a local rotation layered on the rotation captured in Awake: a turn
 * about the up axis, a tilt about the left axis, or both, depending on axes. The angles build up
 * in rotationX and rotationY, which the spawn handler, ResetCameraRotation and OffsetCamera also
 * write; the next ManualLateUpdate clamps and applies them. LateUpdate calls ManualLateUpdate only
 * when automaticallyUpdate is set, so otherwise another component must call it each frame. A
 * "FreezeMouse" gameplay option switches enabled, which stops ManualLateUpdate.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	public float rotationX;
	public float rotationY;
	
	public float minimumX = -360f;
	public float maximumX = 360f;

	public float minimumY = -60f;
	public float maximumY = 60f;
	
	public float sensitivityMod = 1.0f;
	public bool automaticallyUpdate = false;
	
	private Quaternion originalRotation;
	
	public void ManualLateUpdate()
	{
		// Needed because other components may call this directly, even while the component is
		// disabled.
		if (!enabled) return;
		
		//速度
		float invertCameraSpd = GuiGameplayOptionsTab.invertCamera ? -1 : 1;
		if(axes == RotationAxes.MouseXAndY)
		{
			rotationX += Input.GetAxis ("Mouse X") * sensitivityMod * GuiGameplayOptionsTab.cameraSensitivity;
			rotationY += Input.GetAxis ("Mouse Y") * sensitivityMod * GuiGameplayOptionsTab.cameraSensitivity * invertCameraSpd;
			
			// 最高値、最低値の調整
			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			rotationY = ClampAngle(rotationY, minimumY, maximumY);			
			
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			Quaternion xQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
			
			// Multiplying the turn before the tilt makes the tilt happen about the already turned
			// left axis, so the view does not roll.
			transform.localRotation = originalRotation * yQuaternion * xQuaternion;
		}
		else if(axes == RotationAxes.MouseX)
		{
			rotationX += Input.GetAxis ("Mouse X") * sensitivityMod * GuiGameplayOptionsTab.cameraSensitivity;
			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			
			transform.localRotation = originalRotation * yQuaternion;
		}
		else
		{
			rotationY += Input.GetAxis ("Mouse Y") * sensitivityMod * GuiGameplayOptionsTab.cameraSensitivity * invertCameraSpd;
			rotationY = ClampAngle(rotationY, minimumY, maximumY);
			Quaternion xQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
			
			transform.localRotation = originalRotation * xQuaternion;
		}
	}
	
	void Awake()
	{
		originalRotation = transform.localRotation;
	}
	
	void Start()
	{
		// Stops physics from rotating the body, so only this script sets its rotation.
		if (rigidbody) rigidbody.freezeRotation = true;
		
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(this.OnEventGameplayOption);
		
		if (axes == RotationAxes.MouseX)
		{
			// Only the instance that handles turning alone listens for spawns, so the spawn
			// direction sets the body's heading.
			EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventPlayerSpawned>(this.OnEventPlayerSpawned, true);
		}
	}
	
	private void OnEventPlayerSpawned(LocalEventPlayerSpawned playerSpawnedEvent)
	{
		this.rotationX = playerSpawnedEvent.direction;
	}
	
	/// <summary>
	/// Wraps by 360 at most once, then clamps. With min -60 and max 60: 70 gives 60, -400 gives -40
	/// and then stays -40, and 370 gives 10.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
	
	private void OnEventGameplayOption(EventGameplayOption gOption)
	{
		if (gOption.key == "FreezeMouse")
		{
			// Any value other than exactly "false" disables mouse look.
			this.enabled = gOption.value == "false";
		}
	}
	
	/// <summary>
	/// Resets the camera rotation by local zero transform
	/// </summary>
	/// <param name="local">
	/// Local.
	/// </param>
	public void ResetCameraRotation(Transform local)
	{
		// eulerAngles returns 0 to 360, so a downward tilt such as 350 reaches ClampAngle
		// unchanged and becomes maximumY.
		this.rotationX = local.eulerAngles.y;
		this.rotationY = local.eulerAngles.x;
	}
	
	/// <summary>
	/// Resets the camera rotation.
	/// </summary>
	public void ResetCameraRotation()
	{
		this.rotationX = 0;
		this.rotationY = 0;
	}
	
	/// <summary>
	/// Change rotation of camera
	/// </summary>
	/// <param name="offset">
	/// Offset.
	/// </param>
	public void OffsetCamera(Vector2 offset)
	{
		// Offsets are added without clamping; the next ManualLateUpdate clamps them.
		if (axes == RotationAxes.MouseXAndY)
		{
			rotationY += offset.y;
			rotationX += offset.x;
		}
		else if (axes == RotationAxes.MouseX)
		{
			rotationX += offset.x;
		}
		else
		{
			rotationY += offset.y;
		}
	}
	
	void LateUpdate()
	{
		if(automaticallyUpdate)
		{
			this.ManualLateUpdate();
		}
	}	
}
