/*
 * Tests the game's weapon, impact, environment and animation effects inside a simulated Unity
 * scene. Most tests follow one order: Start resets the static player, event manager and camera
 * settings, the test builds its scene objects, and Joined runs a frame and sets the local player
 * id. The tests then raise local weapon or player events and advance time with Engine.Step or
 * Engine.Run. Each check reads back animation state, the last one-shot clip, particle counts,
 * positions or material properties, sometimes through non-public fields. The atlas test needs no
 * scene, and the arms test loads an arena instead of calling Start.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	/// <summary>
	/// Player id used for every local event these tests raise. Joined sets
	/// PhotonHelper.LocalPlayerId to it.
	/// </summary>
	const int Local = 1;
	/// <summary>
	/// Binding flags for reaching non-public instance fields by reflection, as Clip does with
	/// m_Length.
	/// </summary>
	const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

	// A fresh scene at the arena's start: no local player yet (id -1), clean event managers, first-person view, the weapons loaded as PhotonClient loads them.
	static void Start()
	{
		Scene.Fresh();
		// The id is Local only while GetEventManager(Local) is called and the managers are Reset;
		// it is then set back to -1, so no local player exists until Joined.
		PhotonHelper.LocalPlayer = null;
		PhotonHelper.LocalPlayerId = Local;
		EventManagerFactory.GetEventManager(Local);
		EventManagerFactory.Reset();
		PhotonHelper.LocalPlayerId = -1;
		GuiGameplayOptionsTab.cameraView = FirstPersonCamera.PreferenceName;
		// ReadAllText throws if Scene.Data has no Properties/Weapons.json, so every test calling
		// Start needs that file.
		WeaponManager.LoadProperties(File.ReadAllText(Path.Combine(Scene.Data, "Properties", "Weapons.json")));
	}

	// The scene's objects are awake: the local player joins.
	static void Joined()
	{
		// One frame runs while the local id is still -1, before the player counts as joined.
		Engine.Step();
		PhotonHelper.LocalPlayerId = Local;
	}

	/// <summary>
	/// Builds an empty clip and writes its length into the non-public m_Length field. View and
	/// Clips use these lengths when they check playback speeds.
	/// </summary>
	static AnimationClip Clip(float length)
	{
		AnimationClip clip = new AnimationClip();
		typeof(AnimationClip).GetField("m_Length", Hidden).SetValue(clip, length);
		return clip;
	}

	/// <summary>
	/// Reads the material's non-public m_Props dictionary, in which the tests look up shader
	/// properties such as _RampOffset and _GrainOffsetScale.
	/// </summary>
	static Dictionary<string, object> Props(Material m) { return Scene.Field<Dictionary<string, object>>(m, "m_Props"); }

	/// <summary>
	/// Returns the non-public lastOneShot field, the clip a source most recently played as a
	/// one-shot. Tests compare its name with the name given to Scene.Sound.
	/// </summary>
	static AudioClip Shot(AudioSource source) { return Scene.Field<AudioClip>(source, "lastOneShot"); }


	/// <summary>
	/// The direction to - from is not normalized; only its direction matters, and 100 is the
	/// maximum distance. With from at (0,1,0) and a unit wall centred at (0,1,10), the ray meets
	/// the wall's near face at (0,1,9.5).
	/// </summary>
	static RaycastHit Hit(Vector3 from, Vector3 to)
	{
		RaycastHit hit;
		Physics.Raycast(from, to - from, out hit, 100);
		return hit;
	}

	static BoxCollider Wall(string tag, Vector3 at)
	{
		BoxCollider wall = new GameObject("Wall " + tag).AddComponent<BoxCollider>();
		wall.size = Vector3.one;
		wall.transform.position = at;
		wall.gameObject.tag = tag;
		return wall;
	}

	// A first-person view model as the scene holds it: its clips (2 s reload, 1 s others, idle looping), attachment points and aim offsets.
	static FirstPersonHud View(WeaponModel.WeaponType type)
	{
		// The object starts inactive, so every component is configured before SetActive(true)
		// makes Unity run their Awake and OnEnable.
		GameObject go = Scene.Inactive(type + "_HUD");
		Animation anim = go.AddComponent<Animation>();
		// The reload clip is 2 s and every other clip 1 s. These lengths feed the speed checks: 1
		// / activate time for select and 2 / reload time for reload.
		foreach (string name in new[] { "select", "putaway", "idle", "fire", "reload" })
			anim.AddClip(Clip(name == "reload" ? 2 : 1), name);
		anim["idle"].wrapMode = WrapMode.Loop;
		AttachmentManager attachments = go.AddComponent<AttachmentManager>();
		attachments.attachmentPointParent = Scene.Child(go.transform, "Points");
		// Attachment points are named after attachment types. With only OpticCCO attached, the
		// test expects OPTIC_CCO shown and SILENCER_ASSAULT hidden.
		Scene.Child(attachments.attachmentPointParent, "SILENCER_ASSAULT");
		Scene.Child(attachments.attachmentPointParent, "OPTIC_CCO");
		attachments.attachmentPrefabs = new GameObject[0];
		// One empty array is shared by both fields, so there are no iron-sight objects to toggle.
		attachments.ironSightsOn = attachments.ironSightsOff = new GameObject[0];
		WeaponOffsets offsets = go.AddComponent<WeaponOffsets>();
		// standardOffset is the hip position the view sits at after select. The OpticCCO entry is
		// where the test expects the view after 0.5 s of aiming.
		offsets.standardOffset = new Vector3(0.2f, -0.2f, 0.3f);
		offsets.accuracyOffsets = new[] { new WeaponOffsets.AccuracyOffset { attachmentType = AttachmentModel.AttachmentType.OpticCCO, offset = new Vector3(0, -0.1f, 0.2f) } };
		FirstPersonHud hud = go.AddComponent<FirstPersonHud>();
		hud.weaponType = type;
		go.SetActive(true);
		return hud;
	}

	/// <summary>
	/// Uses the component's animation shortcut; true while the named clip is playing.
	/// </summary>
	static bool Playing(Component view, string clip) { return view.animation.IsPlaying(clip); }

	/// <summary>
	/// Takes one MP5 view through select, aim, fire, reload and putaway, while a pistol view built
	/// beside it must stay untouched.
	/// </summary>
	[Fact]
	public void First_person_weapons()
	{
		Start();
		FirstPersonHud mp5 = View(WeaponModel.WeaponType.MP5), pistol = View(WeaponModel.WeaponType.M9A1);
		Joined();
		// Views stay hidden after joining until a switch event selects their weapon.
		Assert.False(mp5.gameObject.activeSelf);
		WeaponModel model = WeaponManager.GetDefaultWeapon(WeaponModel.WeaponType.MP5);
		// The optic flag on the model decides both which attachment point is shown and which aim
		// offset is used.
		model.hasAttachment[(int)AttachmentModel.AttachmentType.OpticCCO] = true;

		new LocalEventWeaponSwitch(Local, model, true);
		Assert.True(mp5.gameObject.activeSelf && Playing(mp5, "select"));
		Assert.False(pistol.gameObject.activeSelf);
		// The 1 s select clip is sped up so it lasts the weapon's activate time. For example, an
		// activate time of 0.5 s gives speed 2.
		Assert.Equal(1 / model.GetActivateTime(), mp5.animation["select"].speed, 3);
		Transform points = mp5.GetComponent<AttachmentManager>().attachmentPointParent;
		Assert.True(points.Find("OPTIC_CCO").gameObject.activeSelf);
		Assert.False(points.Find("SILENCER_ASSAULT").gameObject.activeSelf);
		Assert.Equal(new Vector3(0.2f, -0.2f, 0.3f), mp5.transform.localPosition);
		// This assumes the activate time is under 1.2 s, so select has ended and the looping idle
		// has taken over.
		Engine.Run(1.2f);
		Assert.True(Playing(mp5, "idle") && !Playing(mp5, "select"));

		// Aiming slides the view to the optic's offset.
		new EventPlayerAction(Local, EventPlayerAction.ActionTypes.Accuracy, true);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, -0.1f, 0.2f), mp5.transform.localPosition);
		new EventPlayerAction(Local, EventPlayerAction.ActionTypes.Accuracy, false);
		// Releasing the aim leaves idle playing with no other clip started.
		Assert.True(Playing(mp5, "idle"));

		// An empty RaycastHit means no impact; only the view's fire clip is checked here.
		new LocalEventWeaponFire(Local, model, Vector3.zero, Vector3.forward, new RaycastHit());
		Assert.True(Playing(mp5, "fire") && !Playing(mp5, "idle"));
		Engine.Run(1.2f);
		Assert.True(Playing(mp5, "idle"));

		new LocalEventWeaponReload(Local, model);
		Assert.True(Playing(mp5, "reload"));
		// Same rule as select, using the 2 s clip: a reload time of 2.5 s gives speed 0.8.
		Assert.Equal(2 / model.GetReloadTime(), mp5.animation["reload"].speed, 3);
		// The reload event names the MP5 model, so the pistol view does not react.
		Assert.False(Playing(pistol, "reload"));
		Engine.Run(model.GetReloadTime() + 0.1f);

		new LocalEventWeaponSwitch(Local, model, false);
		Assert.True(Playing(mp5, "putaway"));
		// The extra 0.1 s lets the putaway end before the view is checked as deactivated.
		Engine.Run(model.GetDeactivateTime() + 0.1f);
		Assert.False(mp5.gameObject.activeSelf);
		// Drawn again before its putaway ends, it stays drawn.
		new LocalEventWeaponSwitch(Local, model, true);
		new LocalEventWeaponSwitch(Local, model, false);
		new LocalEventWeaponSwitch(Local, model, true);
		// Waiting past the deactivate time shows that the cancelled putaway did not hide the view
		// later.
		Engine.Run(model.GetDeactivateTime() + 0.1f);
		Assert.True(mp5.gameObject.activeSelf);
	}

	// A gun's first-person effects (sound, muzzle flash, tracer) and the world's impact effects, as the scene holds them.
	class Gun
	{
		public GunAudio audio;
		public BulletFiredParticles flash;
		public BulletImpacts metal;
		public BulletImpactsAmmoEffects ammo;
		public BulletDecalManager decals;
		/// <summary>
		/// holder stays inactive, so the tracer and bullet-hole templates beneath it never run.
		/// </summary>
		public Transform holder;

		public Gun()
		{
			// A camera tagged MainCamera, which Camera.main returns, set to the deferred-lighting
			// rendering path.
			GameObject lens = new GameObject("Main Camera");
			lens.tag = "MainCamera";
			lens.AddComponent<Camera>().renderingPath = RenderingPath.DeferredLighting;
			holder = new GameObject("Prefabs").transform;
			holder.gameObject.SetActive(false);

			GameObject gun = new GameObject("MP5_HUD");
			audio = gun.AddComponent<GunAudio>();
			gun.AddComponent<AudioSource>();
			// Clip lengths matter: the 3 s reload sound gives the pitch check 3 / reload time in
			// the silencer test.
			audio.singleShotAudio = Scene.Sound("shot", 0.3f);
			audio.silencedShotAudio = Scene.Sound("silenced", 0.3f);
			audio.reloadAudio = Scene.Sound("reload", 3);
			audio.selectAudio = Scene.Sound("select", 0.5f);
			audio.putAwayAudio = Scene.Sound("putaway", 0.5f);
			// The fire sound is delayed. Weapon_effects finds "shot" only after Engine.Run(0.2),
			// while the select sound plays at once.
			audio.fireDelayAudio = 0.05f;

			GameObject muzzle = Scene.Child(gun.transform, "Muzzle").gameObject;
			muzzle.AddComponent<ParticleEmitter>();
			flash = muzzle.AddComponent<BulletFiredParticles>();
			// Weapon_effects expects 3 flash particles after two shots. The metal emitter's 5 per
			// hit add up to 10 over the same shots.
			flash.particleEmitCount = 3;
			flash.muzzleflashLight = muzzle.AddComponent<Light>();
			flash.muzzleflashLight.enabled = false;
			GameObject tracer = Scene.Child(holder, "Tracer").gameObject;
			tracer.AddComponent<LineRenderer>();
			tracer.AddComponent<TracerParticle>();
			// The tracer template lives under the inactive holder; tests count live TracerParticle
			// objects to see tracers appear and expire.
			muzzle.AddComponent<TracerParticles>().TracerLinePrefab = tracer;

			// Tagged Metal, matching the metal wall's tag. Weapon_effects expects this object
			// moved to the hit point, while a wood hit leaves it at the origin.
			GameObject impacts = new GameObject("BulletImpacts Metal");
			impacts.tag = "Metal";
			impacts.AddComponent<ParticleEmitter>().maxEmission = 5;
			impacts.AddComponent<AudioSource>();
			metal = impacts.AddComponent<BulletImpacts>();
			metal.particleEmitters = new[] { impacts.particleEmitter };
			metal.bulletImpactAudioClips = new[] { Scene.Sound("ricochet", 0.2f) };

			GameObject special = new GameObject("BulletImpactsAmmoEffects");
			special.AddComponent<AudioSource>();
			ammo = special.AddComponent<BulletImpactsAmmoEffects>();
			ammo.incendiaryEmitter = Scene.Child(special.transform, "Fire").gameObject.AddComponent<ParticleEmitter>();
			ammo.explosiveEmitter = Scene.Child(special.transform, "Blast").gameObject.AddComponent<ParticleEmitter>();
			// Four fire particles and six blast particles; the impact test expects exactly 6 for
			// an explosive hit.
			ammo.incendiaryEmitter.maxEmission = 4;
			ammo.explosiveEmitter.maxEmission = 6;
			ammo.incendiaryAudio = new[] { Scene.Sound("burn", 0.5f) };
			ammo.explosiveAudio = new[] { Scene.Sound("blast", 0.5f) };

			decals = new GameObject("BulletDecalManager").AddComponent<BulletDecalManager>();
			// Holes show up as children of the decal manager; the impact test caps them at 200.
			decals.bulletHoleDecal = Scene.Child(holder, "BulletHole");
			Scene.Child(decals.bulletHoleDecal, "Sprite");
		}
	}

	/// <summary>
	/// Two shots at a metal wall: muzzle flash, two tracers, sparks, ricochet and two holes at the
	/// hit point, then the flash light and tracers are gone 0.2 s later.
	/// </summary>
	[Fact]
	public void Weapon_effects()
	{
		Start();
		Gun gun = new Gun();
		BoxCollider wall = Wall("Metal", new Vector3(0, 1, 10));
		Joined();
		WeaponModel model = WeaponManager.GetDefaultWeapon(WeaponModel.WeaponType.MP5);
		// From (0,1,0) toward the wall centre at z = 10, the hit point is on the near face at z =
		// 9.5.
		RaycastHit hit = Hit(new Vector3(0, 1, 0), wall.transform.position);

		new LocalEventWeaponSwitch(Local, model, true);
		Assert.Equal("select", Shot(gun.audio.audio).name);
		new LocalEventWeaponFire(Local, model, new Vector3(0, 1, 0), hit.point, hit);
		new LocalEventWeaponFire(Local, model, new Vector3(0, 1, 0), hit.point, hit);
		Assert.Equal(3, gun.flash.particleEmitter.particles.Length);
		Assert.True(gun.flash.muzzleflashLight.enabled);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(TracerParticle)).Length);
		Assert.Equal(hit.point, gun.metal.transform.position);
		Assert.Equal(10, gun.metal.particleEmitter.particles.Length);
		Assert.Equal("ricochet", Shot(gun.metal.audio).name);
		Assert.Equal(2, gun.decals.transform.childCount);
		Assert.Equal(hit.point, gun.decals.transform.GetChild(0).position);
		Engine.Run(0.2f);
		Assert.Equal("shot", Shot(gun.audio.audio).name);
		Assert.False(gun.flash.muzzleflashLight.enabled);
		Assert.Empty(Object.FindObjectsOfType(typeof(TracerParticle)));
	}

	/// <summary>
	/// Adds a named child with an emitter whose maxEmission is count; the water checks expect these
	/// counts as particle totals.
	/// </summary>
	static ParticleEmitter Emitter(Transform parent, string name, float count)
	{
		ParticleEmitter emitter = Scene.Child(parent, name).gameObject.AddComponent<ParticleEmitter>();
		emitter.maxEmission = count;
		return emitter;
	}

	/// <summary>
	/// Advances 0.5 s and checks each scene script, then presses keys, moves a player box through a
	/// water trigger, and generates invisible walls.
	/// </summary>
	[Fact]
	public void Environment_scripts()
	{
		Start();
		Rotating rotating = new GameObject("Fan").AddComponent<Rotating>();
		// At 90 degrees per second, 0.5 s gives the 45 degree yaw checked later.
		rotating.rotationSpeed = 90;
		TextureAnimator screen = new GameObject("Screen").AddComponent<TextureAnimator>();
		// Speed 4 over three textures: 4 × 0.5 s = 2, so texture index 2 is expected on the
		// material.
		screen.speed = 4;
		screen.material = new Material((Shader)null);
		screen.textures = new Texture[3];
		for (int i = 0; i < 3; i++) screen.textures[i] = Scene.Tex(1, 1);
		SunMovement sun = new GameObject("Sun").AddComponent<SunMovement>();
		// Two units per second along z gives z = 1 after 0.5 s.
		sun.moveSpeed = new Vector3(0, 0, 2);
		sun.gameObject.AddComponent<Light>().cookie = screen.textures[0];
		PulsingLensFlare pulse = new GameObject("Beacon").AddComponent<PulsingLensFlare>();
		pulse.lensFlare = pulse.gameObject.AddComponent<LensFlare>();
		pulse.minBrightness = 0.2f;
		// After 0.5 s of a 2 s pulse with minimum 0.2, the flare's brightness is expected at 0.4.
		pulse.pulseDurationSeconds = 2;
		GameObject burner = Scene.Inactive("Burner");
		burner.transform.position = new Vector3(5, 0, 5);
		// The test expects a child placed at the burner's position (5,0,5) after the run.
		burner.AddComponent<Firespot>().firespotPrefab = new GameObject("FireSpot");
		burner.SetActive(true);
		ProceduralMaterial rock = new ProceduralMaterial(), moss = new ProceduralMaterial();
		new GameObject("Rocks").AddComponent<MeshRenderer>().sharedMaterials = new Material[] { rock, moss };
		// Only moss is listed as indirect. The test expects rock rebuilt once and moss not at all,
		// read from each material's rebuilds field.
		new GameObject("SubstanceLoader").AddComponent<SubstanceLoader>().indirectSubstances = new[] { moss };
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		// Sprite names Loading_001 to Loading_003; after 0.5 s the spinner is expected on
		// Loading_002.
		for (int i = 1; i <= 3; i++) atlas.spriteList.Add(new UIAtlas.Sprite { name = "Loading_00" + i });
		GameObject loading = Scene.Inactive("Loading");
		loading.AddComponent<UISprite>();
		AnimatedSprite spinner = loading.AddComponent<AnimatedSprite>();
		spinner.atlas = atlas;
		spinner.totalSprites = 3;
		loading.SetActive(true);
		Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
		terrain.gameObject.AddComponent<TerrainCollider>().terrainData = new TerrainData();
		// After the run, the terrain is expected to share the collider's TerrainData.
		terrain.gameObject.AddComponent<TerrainFix>();

		GameObject lens = new GameObject("Main Camera");
		lens.tag = "MainCamera";
		ThermalVision thermal = lens.AddComponent<ThermalVision>();
		thermal.thermalShader = new Shader();
		BrightnessEffect brightness = lens.AddComponent<BrightnessEffect>();
		brightness.shader = new Shader();
		brightness.rampOffset = 0.3f;
		DarkNoise noise = lens.AddComponent<DarkNoise>();
		noise.darkNoiseShader = new Shader();
		// The grain texture is a quarter of the screen's width and half its height. With grainSize
		// 2, the test expects _GrainOffsetScale to end as (0,0,2,1).
		noise.grainTexture = Scene.Tex(Screen.width / 4, Screen.height / 2);
		noise.grainSize = 2;
		Detonator blast = new GameObject("Explosion").AddComponent<Detonator>();
		DetonatorSound boom = blast.gameObject.AddComponent<DetonatorSound>();
		boom.closeDetonationSet = new[] { Scene.Sound("close", 1) };
		boom.distanceDetonationSet = new[] { Scene.Sound("far", 1) };
		// A unit block centred at y = 4 has its lower face at y = 3.5, where the laser dot cast up
		// from y = 1 is expected.
		Wall("Untagged", new Vector3(0, 4, 0));
		Laser laser = Scene.Child(null, "Laser").gameObject.AddComponent<Laser>();
		laser.transform.position = new Vector3(0, 1, 0);
		LaserDecal decal = laser.gameObject.AddComponent<LaserDecal>();
		decal.laserDecalT = Scene.Child(null, "LaserDot");
		decal.laserDecalRenderer = decal.laserDecalT.gameObject.AddComponent<MeshRenderer>();

		// The trigger spans x 15 to 25 and y -1 to 1. The player box at x = 30 starts outside it.
		BoxCollider pool = Wall("Water", new Vector3(20, 0, 0));
		pool.size = new Vector3(10, 2, 10);
		pool.isTrigger = true;
		WaterPlayerEffects water = pool.gameObject.AddComponent<WaterPlayerEffects>();
		water.waterEffectsRoot = Scene.Child(pool.transform, "Effects").gameObject;
		water.soldierImpactAudioSource = water.waterEffectsRoot.AddComponent<AudioSource>();
		water.soldierImpactAudioSource.clip = Scene.Sound("splash", 1);
		water.soldierInWaterAudioSource = Scene.Child(water.waterEffectsRoot.transform, "Wading").gameObject.AddComponent<AudioSource>();
		water.soldierInWaterAudioSource.clip = Scene.Sound("wade", 0.5f);
		water.soldierImpactParticleEmitters = new[] { Emitter(water.waterEffectsRoot.transform, "Splash", 8) };
		water.soldierStandingInWaterEmitters = new[] { Emitter(water.waterEffectsRoot.transform, "Ripples", 1) };
		water.soldierWalkingInWaterEmitters = new[] { Emitter(water.waterEffectsRoot.transform, "Wake", 2) };
		BoxCollider player = Wall("Player", new Vector3(30, 1, 0));

		// A single 0.5 s run drives every script above; the checks that follow trace each value.
		Engine.Run(0.5f);
		Assert.Equal(45, rotating.transform.eulerAngles.y, 0);
		Assert.Same(screen.textures[2], screen.material.mainTexture);
		Assert.Equal(1, sun.transform.position.z, 1);
		Assert.Equal(0.4f, pulse.lensFlare.brightness, 1);
		Assert.Equal(new Vector3(5, 0, 5), burner.transform.GetChild(0).position);
		Assert.Equal(new[] { 1, 0 }, new[] { Scene.Field<int>(rock, "rebuilds"), Scene.Field<int>(moss, "rebuilds") });
		Assert.Equal("Loading_002", loading.GetComponent<UISprite>().sprite.name);
		Assert.Same(terrain.GetComponent<TerrainCollider>().terrainData, terrain.terrainData);
		Assert.Equal(new Vector3(0, 3.5f, 0), decal.laserDecalT.position);
		Assert.True(decal.laserDecalRenderer.enabled);
		Assert.Equal(0.9f, laser.GetComponent<LensFlare>().brightness, 3);
		Assert.Equal("close", Shot(boom.audio).name);
		Assert.Equal(new Vector4(0.3f, 0.3f, 0.3f, 0), Props(Scene.Field<Material>(brightness, "m_Material"))["_RampOffset"]);
		Assert.Equal(new Vector4(0, 0, 2, 1), Props(Scene.Field<Material>(noise, "darkNoiseMaterial"))["_GrainOffsetScale"]);

		// Both keys are held for one frame and released before the checks. The cleared sun cookie
		// and the thermal replacement shader must last after release.
		Input.SetKey(KeyCode.L, true);
		Input.SetKey(KeyCode.T, true);
		// Moving to x = 18 enters the pool. The test expects a splash of 8 particles and the
		// effects root set to x = 18 at the pool's height, y = 0.
		player.transform.position = new Vector3(18, 1, 0);
		Engine.Step();
		Input.SetKey(KeyCode.L, false);
		Input.SetKey(KeyCode.T, false);
		Engine.Step();
		Assert.Null(sun.light.cookie);
		Assert.Same(thermal.thermalShader, Scene.Field<Shader>(lens.camera, "replacementShader"));
		Assert.Equal(8, water.soldierImpactParticleEmitters[0].particles.Length);
		Assert.True(water.soldierImpactAudioSource.isPlaying);
		Assert.Equal(new Vector3(18, 0, 0), water.waterEffectsRoot.transform.position);
		Assert.Equal(0, water.soldierWalkingInWaterEmitters[0].particles.Length);
		// Moving on inside the water gives the walking emitters 2 particles and the wade sound,
		// and the effects root follows to x = 22.
		player.transform.position = new Vector3(22, 1, 0);
		Engine.Step();
		Assert.Equal(2, water.soldierWalkingInWaterEmitters[0].particles.Length);
		Assert.Equal("wade", Shot(water.soldierInWaterAudioSource).name);
		Assert.Equal(22, water.waterEffectsRoot.transform.position.x);

		InvisibleWallsScript walls = new GameObject("InvisibleWalls").AddComponent<InvisibleWallsScript>();
		walls.gameObject.AddComponent<MeshFilter>();
		walls.gameObject.AddComponent<MeshCollider>();
		// With height 10, the first vertex is expected at (0,5,10). The first six indices form two
		// triangles sharing vertices 1 and 2.
		walls.wallHeight = 10;
		walls.GenerateWalls();
		Mesh mesh = walls.GetComponent<MeshFilter>().sharedMesh;
		Assert.Same(mesh, walls.GetComponent<MeshCollider>().sharedMesh);
		Assert.Equal(new Vector3(0, 5, 10), mesh.vertices[0]);
		Assert.Equal(new[] { 0, 1, 2, 1, 3, 2 }, mesh.triangles.Take(6));
	}

	/// <summary>
	/// Reload pitch, then a silenced shot with no flash or tracer, then a silenced incendiary shot
	/// whose tracer appears and expires.
	/// </summary>
	[Fact]
	public void Silencer_reload_pitch_and_tracers()
	{
		Start();
		Gun gun = new Gun();
		Joined();
		WeaponModel model = WeaponManager.GetDefaultWeapon(WeaponModel.WeaponType.MP5);
		new LocalEventWeaponReload(Local, model);
		Assert.Equal("reload", Shot(gun.audio.audio).name);
		// The 3 s reload sound is pitched to fit the reload time: a reload time of 2.5 s gives
		// pitch 1.2.
		Assert.Equal(3 / model.GetReloadTime(), gun.audio.audio.pitch, 3);

		model.hasAttachment[(int)AttachmentModel.AttachmentType.Silencer] = true;
		new LocalEventWeaponFire(Local, model, Vector3.zero, Vector3.forward, new RaycastHit());
		Engine.Run(0.1f);
		Assert.Equal("silenced", Shot(gun.audio.audio).name);
		// The silenced shot plays at pitch 1, not the reload pitch left on the source.
		Assert.Equal(1f, gun.audio.audio.pitch);
		// A silencer also hides the muzzle flash and the tracer.
		Assert.Empty(gun.flash.particleEmitter.particles);
		Assert.Empty(Object.FindObjectsOfType(typeof(TracerParticle)));

		// Incendiary rounds still leave a tracer when silenced, for its 0.1 s.
		model.hasAttachment[(int)AttachmentModel.AttachmentType.IncendiaryAmmo] = true;
		new LocalEventWeaponFire(Local, model, Vector3.zero, Vector3.forward * 10, new RaycastHit());
		// The tracer exists at 0.05 s and is gone by 0.15 s.
		Engine.Run(0.05f);
		Assert.Single(Object.FindObjectsOfType(typeof(TracerParticle)));
		Engine.Run(0.1f);
		Assert.Empty(Object.FindObjectsOfType(typeof(TracerParticle)));
	}

	/// <summary>
	/// Shows that ammo effects follow the hit, impact sparks follow the surface tag, and holes skip
	/// players and stop at 200.
	/// </summary>
	[Fact]
	public void Impacts_by_surface_tag_and_ammo_and_the_decal_pool()
	{
		Start();
		Gun gun = new Gun();
		BoxCollider wood = Wall("Wood", new Vector3(0, 1, 10));
		BoxCollider body = Wall("Player", new Vector3(5, 1, 10));
		Joined();
		WeaponModel model = WeaponManager.GetDefaultWeapon(WeaponModel.WeaponType.MP5);
		model.hasAttachment[(int)AttachmentModel.AttachmentType.ExplosiveAmmo] = true;
		Vector3 eye = new Vector3(0, 1, 0);

		// A miss moves nothing and shows nothing.
		new LocalEventWeaponFire(Local, model, eye, eye - Vector3.forward * 100, new RaycastHit());
		Assert.Equal(Vector3.zero, gun.ammo.transform.position);
		Assert.Empty(gun.ammo.explosiveEmitter.particles);

		// Explosive ammo on wood: the blast but no metal sparks; a hole.
		RaycastHit hit = Hit(eye, wood.transform.position);
		new LocalEventWeaponFire(Local, model, eye, hit.point, hit);
		Assert.Equal(hit.point, gun.ammo.transform.position);
		Assert.Equal(6, gun.ammo.explosiveEmitter.particles.Length);
		Assert.Empty(gun.ammo.incendiaryEmitter.particles);
		Assert.Equal("blast", Shot(gun.ammo.audio).name);
		// A wood hit leaves the metal impact effects untouched at the origin.
		Assert.Empty(gun.metal.particleEmitter.particles);
		Assert.Equal(Vector3.zero, gun.metal.transform.position);
		Assert.Equal(1, gun.decals.transform.childCount);

		// A player gets no hole; the 201st hole reuses the first.
		RaycastHit player = Hit(eye, body.transform.position);
		new LocalEventWeaponFire(Local, model, eye, player.point, player);
		Assert.Equal(1, gun.decals.transform.childCount);
		model.hasAttachment[(int)AttachmentModel.AttachmentType.ExplosiveAmmo] = false;
		// One wood hole plus 199 more makes 200 holes. The next shot keeps the count at 200 and
		// moves the first hole, reset here to the origin, back to the hit point.
		for (int i = 0; i < 199; i++) new LocalEventWeaponFire(Local, model, eye, hit.point, hit);
		Transform first = gun.decals.transform.GetChild(0);
		first.position = Vector3.zero;
		new LocalEventWeaponFire(Local, model, eye, hit.point, hit);
		Assert.Equal(200, gun.decals.transform.childCount);
		Assert.Equal(hit.point, first.position);
	}

	[Fact]
	public void Texture_atlas_scales_each_texture_into_its_slot()
	{
		// Expects two 2×2 slots side by side on the bottom row and 4-pixel rows in the atlas
		// texture.
		TextureAtlas atlas = new TextureAtlas(2, 2, 2, 2);
		Texture2D red = Scene.Tex(4, 4);
		red.SetPixels(Enumerable.Repeat(Color.red, 16).ToArray(), 0);
		// AddTexture returns slot indices in order, 0 then 1. Each 4×4 texture is scaled into its
		// 2×2 slot.
		Assert.Equal(0, atlas.AddTexture(red));
		Assert.Equal(1, atlas.AddTexture(red));
		Assert.Equal(new Rect(2, 0, 2, 2), atlas.GetTextureCoords(1));
		Color[] all = atlas.m_Texture.GetPixels();
		// GetPixels starts at the bottom row. Index 3 is row 0, column 3 (slot 1); index 6 is row
		// 1, column 2; index 8 starts row 2, which no texture fills.
		Assert.Equal(Color.red, all[3]);
		Assert.Equal(Color.red, all[1 * 4 + 2]);
		Assert.Equal(new Color(0, 0, 0, 0), all[2 * 4]);
	}

	/// <summary>
	/// One 1 s clip per name, all looping through the component's default wrap mode.
	/// </summary>
	static Animation Clips(GameObject go, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in names) anim.AddClip(Clip(1), name);
		anim.wrapMode = WrapMode.Loop;
		return anim;
	}

	/// <summary>
	/// Spawns the local player and checks that body, arms, bobbing and weapon models follow
	/// movement, aiming, firing and a teammate's weapon switch.
	/// </summary>
	[Fact]
	public void Arms_and_body_follow_spawn_movement_aim_and_switches()
	{
		Arena.Load("effects-arms");
		// The player's body under Graphics with the clips CharacterAnimation lays out, the bones and the third-person weapon models beneath it.
		Transform graphics = Arena.PlayerPrefab.Find("Graphics");
		GameObject body = Scene.Child(graphics, "Body").gameObject;
		while (graphics.GetChild(0) != body.transform) graphics.GetChild(0).parent = body.transform;
		Scene.Child(body.transform, "MP5").gameObject.AddComponent<WeaponModelThirdPerson>().weaponType = WeaponModel.WeaponType.MP5;
		Scene.Child(body.transform, "M9A1").gameObject.AddComponent<WeaponModelThirdPerson>().weaponType = WeaponModel.WeaponType.M9A1;
		Clips(body, "idle_0", "idle_2", "idle_3", "walk_0", "walk_2", "walk_3", "run_2", "run_3", "sprint", "climb", "jump", "reload", "throw",
			"strafe_left_2", "strafe_left_3", "strafe_right_2", "strafe_right_3", "crouch_walk_0", "crouch_walk_2", "crouch_walk_3",
			"crouch_idle_0", "crouch_idle_2", "crouch_idle_3", "recoil_2", "recoil_3", "punch_1", "punch_2");
		// Added after the clips, so CharacterAnimation starts with every clip in place.
		body.AddComponent<CharacterAnimation>();
		NetworkPlayer local = Arena.Joined();
		GuiGameplayOptionsTab.cameraView = FirstPersonCamera.PreferenceName;
		WeaponBobbing bobbing = new GameObject("Bobbing").AddComponent<WeaponBobbing>();
		// The arms sit under the bobbing object, so bobbing moves the whole arms view.
		GameObject arms = Scene.Inactive("MP5_ARMS", bobbing.transform);
		Clips(arms, "select", "putaway", "idle", "move", "sprint", "zoom_idle", "fire", "zoom_fire", "reload");
		FirstPersonArmsHud hud = arms.AddComponent<FirstPersonArmsHud>();
		hud.weaponType = WeaponModel.WeaponType.MP5;
		hud.standardOffset = new Vector3(0.2f, -0.2f, 0.3f);
		hud.accuracyOffsets = new[] {
			new FirstPersonArmsHud.AccuracyOffset { attachmentType = AttachmentModel.AttachmentType.Irons, offset = new Vector3(0, -0.1f, 0.2f) },
			new FirstPersonArmsHud.AccuracyOffset { attachmentType = AttachmentModel.AttachmentType.Silencer, offset = new Vector3(0, -0.15f, 0.2f) } };
		arms.SetActive(true);
		Engine.Step();

		// RunUntil waits up to 3 for the spawned body and active arms before any clip is checked.
		Arena.JoinTeam(0);
		Assert.True(Arena.RunUntil(() => local.physicalPlayer != null && arms.activeSelf, 3));
		Engine.Run(0.1f);
		Animation bodyAnim = local.physicalPlayer.Find("Graphics/Body").animation;
		// In these checks the body clips end in _2 with the MP5, _3 while aiming, and _0 after the
		// switch to the knife slot.
		Assert.True(bodyAnim.IsPlaying("idle_2"));
		Assert.True(arms.animation.IsPlaying("select"));
		Assert.Equal(hud.standardOffset, arms.transform.localPosition);
		Assert.True(local.physicalPlayer.Find("Graphics/Body/MP5").gameObject.activeSelf);
		Assert.False(local.physicalPlayer.Find("Graphics/Body/M9A1").gameObject.activeSelf);

		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.MoveForward, true);
		// The weights swap on the event itself, with no blending frame between idle and run.
		Assert.Equal(new[] { 0f, 1f }, new[] { bodyAnim["idle_2"].weight, bodyAnim["run_2"].weight });
		Engine.Run(1.5f);
		Assert.Equal(1f, arms.animation["move"].weight);
		CharacterAnimation walk = local.physicalPlayer.GetComponentInChildren<CharacterAnimation>();
		// The arms' move cycle trails the body's walk cycle, shifted by 0.8.
		Assert.InRange(Mathf.Repeat(walk.GetNormalizedWalkTime() + 0.8f - arms.animation["move"].normalizedTime, 1), 0, 0.1f);
		Assert.NotEqual(Vector3.zero, bobbing.transform.localPosition);

		// Aiming: the body's aimed walk, no arms move clip, and the arms slide to the silencer's sights (the default attachment last sent).
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Accuracy, true);
		Engine.Run(0.5f);
		Assert.Equal(1f, bodyAnim["walk_3"].weight);
		Assert.Equal(0f, arms.animation["move"].weight);
		Assert.Equal(new Vector3(0, -0.15f, 0.2f), arms.transform.localPosition);
		// Bobbing settles to nearly nothing while aiming.
		Assert.True(bobbing.transform.localPosition.magnitude < 0.001f);
		new LocalEventWeaponFire(local.playerId, local.GetWeaponManager().GetCurrentWeapon(), Vector3.zero, Vector3.forward, new RaycastHit());
		Assert.True(arms.animation.IsPlaying("zoom_fire") && bodyAnim.IsPlaying("recoil_3"));
		// zoom_fire is expected at weight 0.1 while it plays.
		Assert.Equal(0.1f, arms.animation["zoom_fire"].weight);
		// Releasing the aim while still moving brings the arms' move clip back; a step right plays the body's right strafe.
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.Accuracy, false);
		new EventPlayerAction(local.playerId, EventPlayerAction.ActionTypes.MoveRight, true);
		Engine.Run(0.5f);
		Assert.Equal(1f, arms.animation["move"].weight);
		// Forward plus right splits the body between run (0.25) and right strafe (0.75), with no
		// left strafe.
		Assert.Equal(new[] { 0.25f, 0.75f, 0f }, new[] { bodyAnim["run_2"].weight, bodyAnim["strafe_right_2"].weight, bodyAnim["strafe_left_2"].weight });

		// A teammate's switch to the knife shows on its body here: the MP5 model gone, the knife stance.
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Mate", -1);
		remote.SendJoinTeam(0);
		NetworkPlayer mate = null;
		Assert.True(Arena.RunUntil(() => (mate = PhotonHelper.GetPlayer(remote.Id)) != null && mate.physicalPlayer != null, 3));
		Transform mateBody = mate.physicalPlayer.Find("Graphics/Body");
		Assert.True(mateBody.Find("MP5").gameObject.activeSelf);
		EventPlayerAction knife = Arena.Remote.Make<EventPlayerAction>();
		knife.actionId = EventPlayerAction.ActionTypes.Slot_1;
		knife.isKeyDown = true;
		remote.Send(102, knife);
		Arena.Run(0.5f);
		Assert.False(mateBody.Find("MP5").gameObject.activeSelf);
		Assert.True(mateBody.animation.IsPlaying("idle_0"));
		// The remote client leaves at the end.
		remote.Leave();
	}
}
