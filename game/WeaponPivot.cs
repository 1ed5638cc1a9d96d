using UnityEngine;

public class WeaponPivot:
MonoBehaviour
{
	public Transform				parentOffset;
	public Transform				childOffset;
	
	private static float			targetSpeed = 3f;
	private static float			targetRotateSpeed = 7f;
	
	protected bool					cameraIsZoomed;
	private Transform				weaponPivot;
	
	void Start()
	{
		EventManager clientEvents = EventManagerFactory.GetLocalPlayerEventManager();
		clientEvents.AddListener <EventPlayerAction> (this.OnEventPlayerAction);		
	}
	
	void LateUpdate()
	{
		this.CenterOnPivot();
		
		if(Screen.lockCursor) {
			RotationRealism();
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
			
			//*zooms in and out
			this.cameraIsZoomed = e.isKeyDown;
			
			//Look up the pivot again on the next frame
			this.weaponPivot = null;
		}
	}
	
	private void CenterOnPivot()
	{		
		if(this.weaponPivot == null)
		{
			//when ironSights are true
			if(this.cameraIsZoomed)
			{
				//If you have a scope use it otherwise find the irons
				this.weaponPivot = UnityHelper.FindChildRecursive(this.transform, "PIVOT_ACCURACY");
				if(this.weaponPivot == null) {
					this.weaponPivot = UnityHelper.FindChildRecursive(this.transform, "PIVOT_IRONS");
				}
			}
			else
			{
				this.weaponPivot = UnityHelper.FindChildRecursive(this.transform, "PIVOT_NORMAL");
			}
		}
		
		//Guard in case no pivot exists
		if(weaponPivot == null)
		{
			return;
		}
		
		//Moves the offsets so that the chosen pivot sits at this transform's position
		Vector3 offsetPosition = this.transform.position - this.weaponPivot.position;
		// Moves the child so the pivot meets this transform, then mirrors that on the parent so
		// both offsets cancel around it.
		this.childOffset.position += offsetPosition;
		this.parentOffset.localPosition = -this.childOffset.localPosition;
	}
	
	private void RotationRealism()
	{
		float mouseX = Input.GetAxis("Mouse X");
		float mouseY = Input.GetAxis("Mouse Y");
		
		//The weapon sways against the mouse movement; the sway is slowed down to a tenth while zoomed in
		float speed;
		if(this.cameraIsZoomed)
		{
			// Zoomed sway uses 3 * 0.1 = 0.3 instead of 3.
			speed = WeaponPivot.targetSpeed * 0.1f;
		}
		else
		{
			speed = WeaponPivot.targetSpeed;
		}
				
		float y, x;
		float targetRotationSpeed = speed;
		// Mouse movement up to 0.1 in size counts as none, so small jitter leaves the gun still.
		if(Mathf.Abs(mouseX) > 0.1f)
		{
			if(mouseX < 0.1f)
			{
				x = -targetRotationSpeed * Mathf.Abs(mouseX);
			}
			else
			{
				x = targetRotationSpeed * Mathf.Abs(mouseX);
			}
		}
		else
		{
			x = 0;
		}
		
		if(Mathf.Abs(mouseY) > 0.1f) 
		{
			if(mouseY < 0.1f)
			{
				y = targetRotationSpeed * Mathf.Abs(mouseY);
			}
			else
			{
				y = -targetRotationSpeed * Mathf.Abs(mouseY);
			}				
		}
		else
		{
			y = 0;
		}
		
		//Euler angles in degrees, slerped so that the gun rotates smoothly
		Quaternion target = Quaternion.Euler(y, x, -x);
		this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, target, Time.deltaTime * targetRotateSpeed);
	}
}
