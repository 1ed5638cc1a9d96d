/*
 * Gives a player model the mesh and material of its team's skin. The local player sees the
 * first-person material unless the third-person camera view is chosen, and option events update
 * this. On the player's death, it destroys the player object and spawns a ragdoll with the same
 * skin, pose and a push from the body's velocity.
 */
using UnityEngine;
using System;

// handles the model skinning
public class ThirdPersonGraphics : MonoBehaviour
{
	public Transform ragdoll;

	public SkinnedMeshRenderer playerRenderer;
	
	[Serializable]
	public class PlayerSkins
	{
		public Mesh mesh;
		public Material firstPersonMaterial;
		public Material thirdPersonMaterial;
	}
	
	public PlayerSkins[] playerSkins;
	
	protected int skinIndex;
	
	// photon node id of the player we're controlling
	protected int playerId = -1;
	
	protected void SetPlayerId(int playerId) 
	{
		this.playerId = playerId;
	}
	
	void Start()
	{
		// One skin per team: skinIndex must be a valid index into playerSkins.
		skinIndex = PhotonHelper.GetPlayer(playerId).teamId;
		
		// Death events come from this player's own event manager, while option changes come from
		// the shared one.
		EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
		
		eventManager.AddListener<EventDeath>(OnEventDeath);
		
		//listen for camera view changes
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);
		
		//start our skin
		playerRenderer.sharedMesh = playerSkins[skinIndex].mesh;
		playerRenderer.material = playerSkins[skinIndex].thirdPersonMaterial;
		
		//update third-person visibility
		UpdateThirdPersonVisibility();
	}
	
	void OnEventGameplayOption(EventGameplayOption e)
	{
		if(e.key == GuiGameplayOptionsTab.Keys.CameraView)
			UpdateThirdPersonVisibility();
	}
	
	void UpdateThirdPersonVisibility()
	{
		// Remote players keep the third-person material set in Start.
		if(playerId != PhotonHelper.LocalPlayerId)
			return;
		
		//unity is throwing occasional errors here
		try
		{
			if( (this == null) || (this.gameObject == null) )
				return;
		}
		catch(Exception e)
		{
			Debug.LogError(e);
			return;
		}
		
		//use our mesh and material
		playerRenderer.sharedMesh = playerSkins[skinIndex].mesh;
		
		// Every camera view other than the third-person one counts as first person.
		if(GuiGameplayOptionsTab.cameraView != ThirdPersonCamera.PreferenceName)
		{
			playerRenderer.material = playerSkins[skinIndex].firstPersonMaterial;
		}
		else
		{
			playerRenderer.material = playerSkins[skinIndex].thirdPersonMaterial;
		}
	}
	
	protected void OnEventDeath(EventDeath e)
	{
		// Unity delays the destroy to the end of the frame, so the transforms below can still be
		// read.
		Destroy (transform.root.gameObject);
		Transform _rgdoll = Instantiate(ragdoll , transform.position, transform.rotation) as Transform;
		Ragdoll ragdollClass = _rgdoll.GetComponent<Ragdoll>();
		// Set before the ragdoll's Start runs, which applies them.
		ragdollClass.customMesh = playerSkins[skinIndex].mesh;
		ragdollClass.customMaterial = playerSkins[skinIndex].thirdPersonMaterial;
		CharacterController collider  = transform.root.GetComponent(typeof(CharacterController)) as CharacterController;
		Rigidbody bodyCollider = _rgdoll.GetComponentInChildren(typeof(Rigidbody)) as Rigidbody;
		// Example: a velocity of (0, 0, 5) pushes with (0, 0, 3000).
		bodyCollider.AddForce(collider.velocity * 600);
		UnityHelper.CopyTransformRecursive(transform, _rgdoll);
		// Places the ragdoll root at the body's position and rotation with no parent after the
		// recursive copy.
		_rgdoll.position = transform.position;
		_rgdoll.rotation = transform.rotation;
		_rgdoll.parent = null;
	}
}
