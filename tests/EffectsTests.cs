using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	const int Local = 1;
	const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

	// A fresh scene at the arena's start: no local player yet (id -1), clean event managers, first-person view, the weapons loaded as PhotonClient loads them.
	static void Start()
	{
		Scene.Fresh();
		PhotonHelper.LocalPlayer = null;
		PhotonHelper.LocalPlayerId = Local;
		EventManagerFactory.GetEventManager(Local);
		EventManagerFactory.Reset();
		PhotonHelper.LocalPlayerId = -1;
		GuiGameplayOptionsTab.cameraView = FirstPersonCamera.PreferenceName;
		WeaponManager.LoadProperties(File.ReadAllText(Path.Combine(Scene.Data, "Properties", "Weapons.json")));
	}

	// The scene's objects are awake: the local player joins.
	static void Joined()
	{
		Engine.Step();
		PhotonHelper.LocalPlayerId = Local;
	}

	static AnimationClip Clip(float length)
	{
		AnimationClip clip = new AnimationClip();
		typeof(AnimationClip).GetField("m_Length", Hidden).SetValue(clip, length);
		return clip;
	}

	static AudioClip Sound(string name, float length)
	{
		return AudioClip.Create(name, (int)(length * 1000), 1, 1000, false, false);
	}

	static AudioClip Shot(AudioSource source)
	{
		return (AudioClip)typeof(AudioSource).GetField("lastOneShot", Hidden).GetValue(source);
	}

	static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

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
		GameObject go = new GameObject(type + "_HUD");
		go.SetActive(false);
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in new[] { "select", "putaway", "idle", "fire", "reload" })
			anim.AddClip(Clip(name == "reload" ? 2 : 1), name);
		anim["idle"].wrapMode = WrapMode.Loop;
		AttachmentManager attachments = go.AddComponent<AttachmentManager>();
		attachments.attachmentPointParent = Child(go.transform, "Points");
		Child(attachments.attachmentPointParent, "SILENCER_ASSAULT");
		Child(attachments.attachmentPointParent, "OPTIC_CCO");
		attachments.attachmentPrefabs = new GameObject[0];
		attachments.ironSightsOn = new[] { Child(go.transform, "IronsOn").gameObject };
		attachments.ironSightsOff = new[] { Child(go.transform, "IronsOff").gameObject };
		attachments.ironSightsOn[0].AddComponent<MeshRenderer>();
		attachments.ironSightsOff[0].AddComponent<MeshRenderer>();
		WeaponOffsets offsets = go.AddComponent<WeaponOffsets>();
		offsets.standardOffset = new Vector3(0.2f, -0.2f, 0.3f);
		offsets.accuracyOffsets = new[] { new WeaponOffsets.AccuracyOffset { attachmentType = AttachmentModel.AttachmentType.OpticCCO, offset = new Vector3(0, -0.1f, 0.2f) } };
		FirstPersonHud hud = go.AddComponent<FirstPersonHud>();
		hud.weaponType = type;
		go.SetActive(true);
		return hud;
	}

	static bool Playing(Component view, string clip) { return view.animation.IsPlaying(clip); }

	[Fact]
	public void First_person_weapons()
	{
		Start();
		FirstPersonHud mp5 = View(WeaponModel.WeaponType.MP5), pistol = View(WeaponModel.WeaponType.M9A1);
		Joined();
		Assert.False(mp5.gameObject.activeSelf);
		WeaponModel model = WeaponManager.GetDefaultWeapon(WeaponModel.WeaponType.MP5);
		model.hasAttachment[(int)AttachmentModel.AttachmentType.OpticCCO] = true;

		new LocalEventWeaponSwitch(Local, model, true);
		Assert.True(mp5.gameObject.activeSelf && Playing(mp5, "select"));
		Assert.False(pistol.gameObject.activeSelf);
		Assert.Equal(1 / model.GetActivateTime(), mp5.animation["select"].speed, 3);
		Transform points = mp5.GetComponent<AttachmentManager>().attachmentPointParent;
		Assert.True(points.Find("OPTIC_CCO").gameObject.activeSelf);
		Assert.False(points.Find("SILENCER_ASSAULT").gameObject.activeSelf);
		Assert.Equal(new Vector3(0.2f, -0.2f, 0.3f), mp5.transform.localPosition);
		Engine.Run(1.2f);
		Assert.True(Playing(mp5, "idle") && !Playing(mp5, "select"));

		// Aiming slides the view to the optic's offset.
		new EventPlayerAction(Local, EventPlayerAction.ActionTypes.Accuracy, true);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, -0.1f, 0.2f), mp5.transform.localPosition);
		new EventPlayerAction(Local, EventPlayerAction.ActionTypes.Accuracy, false);
		Assert.True(Playing(mp5, "idle"));

		new LocalEventWeaponFire(Local, model, Vector3.zero, Vector3.forward, new RaycastHit());
		Assert.True(Playing(mp5, "fire") && !Playing(mp5, "idle"));
		Engine.Run(1.2f);
		Assert.True(Playing(mp5, "idle"));

		new LocalEventWeaponReload(Local, model);
		Assert.True(Playing(mp5, "reload"));
		Assert.Equal(2 / model.GetReloadTime(), mp5.animation["reload"].speed, 3);
		Assert.False(Playing(pistol, "reload"));
		Engine.Run(model.GetReloadTime() + 0.1f);

		new LocalEventWeaponSwitch(Local, model, false);
		Assert.True(Playing(mp5, "putaway"));
		Engine.Run(model.GetDeactivateTime() + 0.1f);
		Assert.False(mp5.gameObject.activeSelf);
	}

	// A gun's first-person effects (sound, muzzle flash, tracer) and the world's impact effects, as the scene holds them.
	class Gun
	{
		public GunAudio audio;
		public BulletFiredParticles flash;
		public BulletImpacts metal;
		public BulletImpactsAmmoEffects ammo;
		public BulletDecalManager decals;
		public Transform holder;

		public Gun()
		{
			GameObject lens = new GameObject("Main Camera");
			lens.tag = "MainCamera";
			lens.AddComponent<Camera>().renderingPath = RenderingPath.DeferredLighting;
			holder = new GameObject("Prefabs").transform;
			holder.gameObject.SetActive(false);

			GameObject gun = new GameObject("MP5_HUD");
			audio = gun.AddComponent<GunAudio>();
			gun.AddComponent<AudioSource>();
			audio.singleShotAudio = Sound("shot", 0.3f);
			audio.silencedShotAudio = Sound("silenced", 0.3f);
			audio.reloadAudio = Sound("reload", 3);
			audio.selectAudio = Sound("select", 0.5f);
			audio.putAwayAudio = Sound("putaway", 0.5f);
			audio.fireDelayAudio = 0.05f;

			GameObject muzzle = Child(gun.transform, "Muzzle").gameObject;
			muzzle.AddComponent<ParticleEmitter>();
			flash = muzzle.AddComponent<BulletFiredParticles>();
			flash.particleEmitCount = 3;
			flash.muzzleflashLight = muzzle.AddComponent<Light>();
			flash.muzzleflashLight.enabled = false;
			GameObject tracer = Child(holder, "Tracer").gameObject;
			tracer.AddComponent<LineRenderer>();
			tracer.AddComponent<TracerParticle>();
			muzzle.AddComponent<TracerParticles>().TracerLinePrefab = tracer;

			GameObject impacts = new GameObject("BulletImpacts Metal");
			impacts.tag = "Metal";
			impacts.AddComponent<ParticleEmitter>().maxEmission = 5;
			impacts.AddComponent<AudioSource>();
			metal = impacts.AddComponent<BulletImpacts>();
			metal.particleEmitters = new[] { impacts.particleEmitter };
			metal.bulletImpactAudioClips = new[] { Sound("ricochet", 0.2f) };

			GameObject special = new GameObject("BulletImpactsAmmoEffects");
			special.AddComponent<AudioSource>();
			ammo = special.AddComponent<BulletImpactsAmmoEffects>();
			ammo.incendiaryEmitter = Child(special.transform, "Fire").gameObject.AddComponent<ParticleEmitter>();
			ammo.explosiveEmitter = Child(special.transform, "Blast").gameObject.AddComponent<ParticleEmitter>();
			ammo.incendiaryEmitter.maxEmission = 4;
			ammo.explosiveEmitter.maxEmission = 6;
			ammo.incendiaryAudio = new[] { Sound("burn", 0.5f) };
			ammo.explosiveAudio = new[] { Sound("blast", 0.5f) };

			decals = new GameObject("BulletDecalManager").AddComponent<BulletDecalManager>();
			decals.bulletHoleDecal = Child(holder, "BulletHole");
			Child(decals.bulletHoleDecal, "Sprite");
		}
	}

	[Fact]
	public void Weapon_effects()
	{
		Start();
		Gun gun = new Gun();
		BoxCollider wall = Wall("Metal", new Vector3(0, 1, 10));
		Joined();
		WeaponModel model = WeaponManager.GetDefaultWeapon(WeaponModel.WeaponType.MP5);
		RaycastHit hit = Hit(new Vector3(0, 1, 0), wall.transform.position);
		Assert.True(hit.collider == wall);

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
		Assert.Equal(0, gun.ammo.incendiaryEmitter.particles.Length + gun.ammo.explosiveEmitter.particles.Length);
		Assert.Equal(2, gun.decals.transform.childCount);
		Assert.Equal(hit.point, gun.decals.transform.GetChild(0).position);
		Assert.Equal("select", Shot(gun.audio.audio).name);
		Engine.Run(0.2f);
		Assert.Equal("shot", Shot(gun.audio.audio).name);
		Assert.False(gun.flash.muzzleflashLight.enabled);
		Assert.Empty(Object.FindObjectsOfType(typeof(TracerParticle)));
	}
}
