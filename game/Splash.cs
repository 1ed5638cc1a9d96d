/*
 * Plays a timed splash sequence from Start. It fades in, shows the first logo with its sound and
 * squashes it out, then shows the second logo with looping sound and a falling pitch and squashes
 * that out too. It then waits until the MainMenu_NGUI level can be loaded, fades out and loads it.
 * Update lets Fire1 skip ahead once the account check passes and the level is loadable. OnGUI
 * draws the current logo, scaled by logoScale and centred, plus two fixed logos at the bottom left
 * and the streaming progress.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
	public Texture2D nplayLogo;
	public Texture2D protonLogo;
	public Texture2D whiteTex;
	public Texture2D photonLogo;
	public Texture2D unityLogo;
	public Texture2D betaLogo;
	
	public AudioClip nplayAudio;
	public AudioClip protonAudio;
	public GuiFader guiFader;
	
	private Texture2D curLogo;
	private Vector2 logoScale;
	private float timeElapsed = 0.0f;
	
	// Use this for initialization
	private IEnumerator Start ()
	{							
		yield return StartCoroutine(guiFader.FadeIn());		
		logoScale = new Vector2(1,1);
		
		curLogo = nplayLogo;		
		audio.volume = 0.25f;
		audio.clip = nplayAudio;
		audio.Play();							
		yield return new WaitForSeconds(2.0f);		
		audio.pitch = 1.5f; audio.Play();
		Hashtable AniMateParams = new Hashtable ();
		// Over 0.1 seconds the logo grows to twice its width while its height drops to zero, so it
		// flattens into a line. The later (0, 2) tween collapses it sideways instead.
		AniMateParams.Add ("logoScale", new Vector2 (2, 0));
		Ani.Mate.To (this, 0.1f, AniMateParams);						
		yield return new WaitForSeconds(0.5f);
		curLogo = null;			
		audio.pitch = 1;
		audio.clip = protonAudio; audio.loop = true; audio.Play();
		logoScale = new Vector2(1,1);
		curLogo = protonLogo;		
		yield return new WaitForSeconds(1.5f);		
		audio.pitch = 1.5f; audio.Play();
		AniMateParams.Clear();
		AniMateParams.Add ("pitch", 0.5f);
		// Ani.Mate tweens the AudioSource's pitch from 1.5 down to 0.5 over one second while the
		// looping clip plays.
		Ani.Mate.To (audio, 1f, AniMateParams);
		AniMateParams.Clear();
		AniMateParams.Add ("logoScale", new Vector2 (0, 2));
		Ani.Mate.To (this, 0.1f, AniMateParams);
		yield return new WaitForSeconds(1f);		
		audio.Stop();					
		// Checked once per frame; the fade-out and scene load wait here however long streaming
		// takes.
		while(!AssetCache.CanStreamedLevelBeLoaded("MainMenu_NGUI"))
			yield return 0;
		
		yield return StartCoroutine(guiFader.FadeOut());
		
		LoadNextScene();
	}
	
	void Hop()
	{
		// Each component is added, has Init called and is destroyed again. Unity's Destroy does
		// not take effect at once but later in the frame.
		Health health = gameObject.AddComponent<Health>();
		health.Init();
		Destroy(health);				
		
		BaseWeapon baseWeapon = gameObject.AddComponent<BaseWeapon>();
		baseWeapon.Init();
		Destroy(baseWeapon);
		
		Shotgun shotgun = gameObject.AddComponent<Shotgun>();
		shotgun.Init();
		Destroy(shotgun);
		
		Melee melee = gameObject.AddComponent<Melee>();
		melee.Init();
		Destroy(melee);
		
		FirstPersonCamera camera1stPerson = gameObject.AddComponent<FirstPersonCamera>();
		camera1stPerson.Init();
		Destroy(camera1stPerson);
		
		ThirdPersonCamera camera3rdPerson = gameObject.AddComponent<ThirdPersonCamera>();
		camera3rdPerson.Init();
		Destroy(camera3rdPerson);
		
		PlayerController playerController = gameObject.AddComponent<PlayerController>();
		playerController.Init();
		Destroy(playerController);		
		
		PhysicsNade physicsNade = gameObject.AddComponent<PhysicsNade>();
		physicsNade.Init();
		Destroy(physicsNade);			
		
		PhotonClient photonClient = gameObject.AddComponent<PhotonClient>();			
		photonClient.Init();
		Destroy(photonClient);
		
		WeaponModel weaponModel = new WeaponModel();
		weaponModel.init();		
		
		EventSyncAmmo eventSyncAmmo = new EventSyncAmmo(0, 0);
		eventSyncAmmo.GetInfo();
		
		AfkTimer afkTimer = gameObject.AddComponent<AfkTimer>();
		afkTimer.Init();
		Destroy(afkTimer);
		
		SpeedCheck speedCheck = gameObject.AddComponent<SpeedCheck>();
		speedCheck.Init();
		Destroy(speedCheck);
		
		NameDisplay nameDisplay = gameObject.AddComponent<NameDisplay>();
		nameDisplay.Init();
		Destroy(nameDisplay);
		
		DoorManager doorManager = gameObject.AddComponent<DoorManager>();
		doorManager.init();
		Destroy(doorManager);
		
		NPlayWeb nplayWeb = gameObject.AddComponent<NPlayWeb>();
		nplayWeb.init();
		Destroy(nplayWeb);
		
		GroundedCheck groundedCheck = gameObject.AddComponent<GroundedCheck>();
		groundedCheck.init();
		Destroy(groundedCheck);
		
		Nade nade = gameObject.AddComponent<Nade>();
		nade.init();
		Destroy(nade);
		
		NetworkPlayer networkPlayer = new NetworkPlayer();
		networkPlayer.quickInit();
		
		EventPlayerDamage eventPlayerDamage = new EventPlayerDamage(0, 0, 0, EventPlayerDamage.DamageTypes.Head, WeaponModel.WeaponType.None);
	}
	
	void Update ()
	{
		timeElapsed += Time.deltaTime;
		if (DoneLoadingUserAccount() && CustomInput.GetKeyDown(CustomInput.Action.Fire1))
		{			
			if (AssetCache.CanStreamedLevelBeLoaded("MainMenu_NGUI"))
			{				
				// Stops the Start sequence, including the fader coroutine it started, so
				// LoadNextScene is not called a second time from there.
				StopAllCoroutines();					
				LoadNextScene();
			}
		}
	}

    /// <summary>
    /// Check to see if the user account has been loaded.
    /// </summary>
	bool DoneLoadingUserAccount()
	{
        // Known domains are always done; for Unknown the result depends on
        // NPlayWeb.authed.
        return BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.Unknown ? NPlayWeb.authed : true;
	}

    void LoadNextScene()
    {
        Application.LoadLevel("MainMenu_NGUI");
    }
	
	void OnGUI()
	{
		if (curLogo != null)
		{
			// Example: a 256×128 logo at scale (1, 1) on a 1024×768 screen gets the rect (384,
			// 320, 256, 128). At scale (2, 0) it becomes 512 wide and 0 high, still centred.
			Vector2 scale = new Vector2(curLogo.width * logoScale.x, curLogo.height * logoScale.y);
			Rect logoRect = new Rect((Screen.width-scale.x)*0.5f, (Screen.height-scale.y)*0.5f, scale.x, scale.y);						
			GUI.DrawTexture(logoRect, curLogo);
		}
				
		// Both logos sit 10 pixels above the bottom edge, with the second placed 30 pixels to the
		// right of the first.
		Rect robotLogoRect = new Rect(10, Screen.height - 10, 0, 0);		
		robotLogoRect.y -= unityLogo.height;
		robotLogoRect.width = unityLogo.width;
		robotLogoRect.height = unityLogo.height;
		GUI.DrawTexture(robotLogoRect, unityLogo);
		robotLogoRect.x += unityLogo.width + 30;
		robotLogoRect.y = Screen.height - 10 - photonLogo.height;
		robotLogoRect.width = photonLogo.width;
		robotLogoRect.height = photonLogo.height;
		GUI.DrawTexture(robotLogoRect, photonLogo);
		
		float normalizedProgress = AssetCache.GetStreamProgressForLevel("MainMenu_NGUI");
		GUI.color = new Color(0.5f, 0.5f, 0.5f, 1);
		// A progress of 0.423 becomes "Loading... 42%".
		GUI.Label(new Rect(Screen.width - 120, Screen.height - 30, 120, 55), "Loading... " + (normalizedProgress*100).ToString("0") + "%");
		GUI.color = Color.white;
	}		
}
