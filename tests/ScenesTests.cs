/*
 * Tests sample scene scripts by building their objects by hand while inactive, wiring their
 * fields, activating them and stepping the engine. Each test then checks engine settings, the
 * texts the engine drew or the components that changed. Every test begins with Scene.Fresh, so
 * objects from earlier tests are gone before the next set-up. Button is the only helper shared
 * within the file.
 */
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScenesTests
{

	static GuiFpsTestButton Button(GuiFpsTest test, string name)
	{
		// The button's own flag is set active, but it stays out of play until the inactive
		// GuiFpsTest root is activated.
		GameObject go = Scene.Inactive(name, test.transform);
		go.SetActive(true);
		go.AddComponent<GUIText>();
		return go.AddComponent<GuiFpsTestButton>();
	}

	[Fact]
	public void GuiFpsTest_each_button_cycles_its_setting()
	{
		Scene.Fresh();
		// The camera and the root stay inactive while their fields are set, so their start-up code
		// sees the finished wiring.
		GameObject camera = Scene.Inactive("Main Camera");
		camera.tag = "MainCamera";
		AntialiasingAsPostEffect aa = camera.AddComponent<AntialiasingAsPostEffect>();
		BloomAndLensFlares bloom = camera.AddComponent<BloomAndLensFlares>();
		GameObject root = Scene.Inactive("GuiFpsTest");
		GuiFpsTest test = root.AddComponent<GuiFpsTest>();
		test.cam = camera.AddComponent<Camera>();
		test.buttonRendering = Button(test, "Rendering");
		test.buttonQuality = Button(test, "Quality");
		test.buttonLevelOfDetail = Button(test, "Detail");
		test.buttonResolution = Button(test, "Resolution");
		test.buttonExitFullscreen = Button(test, "Fullscreen");
		test.buttonWaterQuality = Button(test, "Water");
		test.buttonAntiAliasing = Button(test, "AA");
		test.buttonBloom = Button(test, "Bloom");
		test.buttonFog = Button(test, "Fog");
		WaterLOD lod = camera.AddComponent<WaterLOD>();
		lod.water = camera.AddComponent<Water>();
		camera.SetActive(true);
		root.SetActive(true);
		// One step runs the start-up code and draws the first labels.
		Engine.Step();

		Assert.Equal(RenderingPath.DeferredLighting, test.cam.renderingPath);
		Assert.Equal(1000, Shader.globalMaximumLOD);
		Assert.False(aa.enabled);
		Assert.False(bloom.enabled);
		Assert.True(RenderSettings.fog);
		foreach (string s in new[] { "Rendering Method: DeferredLighting", "Level of Detail: 1000", "Water Mode: [1/3] Simple", "Anti-Aliasing: False", "Bloom: False", "Fog: True" })
			Assert.Contains(s, Engine.Drawn);

		// Each listed button gets one click through SendMessage; Quality is not clicked. The
		// values below show the settings after those clicks: VertexLit, LOD 100, Reflective water,
		// anti-aliasing and bloom on, fog off and windowed.
		foreach (GuiFpsTestButton b in new[] { test.buttonRendering, test.buttonLevelOfDetail, test.buttonWaterQuality, test.buttonAntiAliasing, test.buttonBloom, test.buttonFog, test.buttonResolution, test.buttonExitFullscreen })
			root.SendMessage("OnButtonClick", b);
		Engine.Step();
		Assert.Equal(RenderingPath.VertexLit, test.cam.renderingPath);
		Assert.Equal(100, Shader.globalMaximumLOD);
		Assert.True(aa.enabled);
		Assert.True(bloom.enabled);
		Assert.False(RenderSettings.fog);
		Assert.False(Screen.fullScreen);
		// The water button sets the water's mode through WaterLOD.
		Assert.Equal(Water.WaterMode.Reflective, lod.water.m_WaterMode);
		// The water mode moves from entry 1 to entry 2 of 3, and the resolution list has a single
		// entry.
		foreach (string s in new[] { "Rendering Method: VertexLit", "Level of Detail: 100", "Water Mode: [2/3] Reflective", "Resolution: [1/1] 1024x768", "Fog: False" })
			Assert.Contains(s, Engine.Drawn);

		// Holding Space for a frame locks the cursor.
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Assert.True(Screen.lockCursor);
		Input.SetKey(KeyCode.Space, false);
	}

	[Fact]
	public void RenderTextureTest_shows_the_device_capabilities()
	{
		Scene.Fresh();
		GameObject go = Scene.Inactive("Info");
		RenderTextureTest test = go.AddComponent<RenderTextureTest>();
		test.infoText = go.AddComponent<GUIText>();
		go.SetActive(true);
		Engine.Step();
		// The text lists render-texture and image-effect support, then the device name, with each
		// line ending in a newline.
		Assert.Equal("Supports Render Textures: True\nSupports Image Effects: True\nVideo Card: " + SystemInfo.graphicsDeviceName + "\n", test.infoText.text);
	}

	[Fact]
	public void AudioTest_fires_the_clip_while_its_key_is_held()
	{
		Scene.Fresh();
		GameObject go = Scene.Inactive("Gun");
		AudioSource source = go.AddComponent<AudioSource>();
		AudioTest test = go.AddComponent<AudioTest>();
		// A fresh AudioClip serves as a marker and is compared by reference with what the source
		// last fired.
		test.gunAudioClip = new AudioClip();
		test.key = "space";
		go.SetActive(true);
		// lastOneShot is a non-public field of the engine's AudioSource, read by reflection to see
		// which clip was fired.
		FieldInfo shot = typeof(AudioSource).GetField("lastOneShot", BindingFlags.NonPublic | BindingFlags.Instance);
		Engine.Run(0.5f);
		// Half a second without the key fires nothing.
		Assert.Null(shot.GetValue(source));
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Assert.Same(test.gunAudioClip, shot.GetValue(source));
		// The next shot waits a tenth of a second.
		shot.SetValue(source, null);
		Engine.Run(0.05f);
		Assert.Null(shot.GetValue(source));
		Engine.Run(0.1f);
		Assert.Same(test.gunAudioClip, shot.GetValue(source));
		Input.SetKey(KeyCode.Space, false);
	}

	[Fact]
	public void TabTest_and_HoverButtonScript_react_to_keys_and_the_mouse()
	{
		Scene.Fresh();
		new GameObject("Tab").AddComponent<TabTest>();
		Engine.Step();
		// With no key down, the Keys5 label holds only its header line.
		Assert.Contains("Keys5:\n", Engine.Drawn);
		Input.SetKey(KeyCode.Tab, true);
		Engine.Step();
		// Tab shows both as [Tab] and as a literal tab character in brackets.
		Assert.Contains(Engine.Drawn, t => t.StartsWith("Keys5:\n[Tab]\n") && t.Contains("[\t]"));
		Input.SetKey(KeyCode.Tab, false);

		Scene.Fresh();
		new GameObject("Hover").AddComponent<HoverButtonScript>();
		Engine.Step();
		Assert.DoesNotContain("Mouse\nis Over", Engine.Drawn);
		// Over the button (GUI 150,150 is 150,618 from the screen's bottom).
		Input.mousePosition = new Vector3(150, Screen.height - 150, 0);
		Engine.Step();
		Assert.Contains("Mouse\nis Over", Engine.Drawn);
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Step();
		// Pressing over the button makes it the hot control.
		Assert.NotEqual(0, GUIUtility.hotControl);
		// Dragged, the button follows the mouse: it is under it again.
		Input.mousePosition = new Vector3(400, Screen.height - 300, 0);
		// Two frames let the dragged button catch up with the mouse.
		Engine.Run(2 / 60f);
		Assert.Contains("Mouse\nis Over", Engine.Drawn);
		// Releasing at the screen corner frees the hot control, and the hover text goes away.
		Input.mousePosition = Vector3.zero;
		Input.SetKey(KeyCode.Mouse0, false);
		Engine.Step();
		Assert.Equal(0, GUIUtility.hotControl);
		Assert.DoesNotContain("Mouse\nis Over", Engine.Drawn);
	}

	[Fact]
	public void FPSCap_holds_frames_to_its_rate()
	{
		Scene.Fresh();
		// 25 frames a second means 40 ms a frame.
		new GameObject("Cap").AddComponent<FPSCap>().frameRate = 25;
		Engine.Step();
		Stopwatch clock = Stopwatch.StartNew();
		Engine.Run(0.5f);
		// 30 frames take at least 29/25 s on the wall clock.
		Assert.True(clock.ElapsedMilliseconds >= 1160, clock.ElapsedMilliseconds + " ms");
	}

	[Fact]
	public void NGUI_samples_equip_items_and_swap_them_between_slots()
	{
		Scene.Fresh();
		GameObject dbObject = Scene.Inactive("Database");
		InvDatabase db = dbObject.AddComponent<InvDatabase>();
		// Item 1 is a Sword for the weapon slot with levels 3 to 5, and item 2 is a Shield. Id 99
		// matches neither.
		db.items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
		db.items.Add(new InvBaseItem { id16 = 2, name = "Shield", slot = InvBaseItem.Slot.Shield });
		GameObject player = Scene.Inactive("Player");
		EquipItems equip = player.AddComponent<EquipItems>();
		equip.itemIDs = new[] { 1, 2, 99 };
		dbObject.SetActive(true);
		player.SetActive(true);
		Engine.Step();

		InvEquipment eq = player.GetComponent<InvEquipment>();
		InvGameItem sword = eq.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", sword.baseItem.name);
		Assert.InRange(sword.itemLevel, 3, 5);
		Assert.InRange((int)sword.quality, 0, 11);
		Assert.Equal("Shield", eq.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		// After equipping, the EquipItems component is no longer on the player.
		Assert.Null(player.GetComponent<EquipItems>());

		UIEquipmentSlot weapon = new GameObject("WeaponSlot").AddComponent<UIEquipmentSlot>();
		weapon.equipment = eq;
		weapon.slot = InvBaseItem.Slot.Weapon;
		UIEquipmentSlot shield = new GameObject("ShieldSlot").AddComponent<UIEquipmentSlot>();
		shield.equipment = eq;
		shield.slot = InvBaseItem.Slot.Shield;
		// This slot has no equipment set.
		UIEquipmentSlot empty = new GameObject("NoEquipment").AddComponent<UIEquipmentSlot>();
		// Clicking the filled weapon slot takes the Sword out and leaves the slot empty.
		weapon.SendMessage("OnClick");
		Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
		// A sword does not go into the shield slot, nor into a slot without equipment.
		shield.SendMessage("OnClick");
		empty.SendMessage("OnClick");
		Assert.Equal("Shield", eq.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		// Clicking the weapon slot again puts back the same Sword instance.
		weapon.SendMessage("OnClick");
		Assert.Same(sword, eq.GetItem(InvBaseItem.Slot.Weapon));
	}

	[Fact]
	public void CreateDummyLabels_fills_the_grid_with_draggable_labels()
	{
		Scene.Fresh();
		GameObject prefab = new GameObject("LabelName");
		prefab.AddComponent<UILabel>();
		prefab.AddComponent<UIDragObject>();
		// The prefab's scale of 2 under a grid scaled 0.5 keeps each label at unit size in the
		// world.
		prefab.transform.localScale = new Vector3(2, 2, 1);
		GameObject gridObject = Scene.Inactive("Grid");
		gridObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		UIGrid grid = gridObject.AddComponent<UIGrid>();
		grid.cellWidth = 50;
		CreateDummyLabels dummies = gridObject.AddComponent<CreateDummyLabels>();
		dummies.labelPrefab = prefab;
		dummies.dummyCount = 3;
		gridObject.SetActive(true);
		Engine.Step();

		Assert.Equal(3, gridObject.transform.childCount);
		for (int i = 0; i < 3; i++)
		{
			Transform label = gridObject.transform.GetChild(i);
			Assert.Equal("Dummy Label " + i, label.GetComponent<UILabel>().text);
			// Each label's drag target is the grid, so dragging any label moves the whole grid.
			Assert.Same(gridObject.transform, label.GetComponent<UIDragObject>().target);
			Assert.Equal(new Vector3(2, 2, 1), label.localScale);
			// The grid lays the labels out 50 apart along x: 0, 50 and 100.
			Assert.Equal(new Vector3(50 * i, 0, 0), label.localPosition);
		}
		Assert.Contains("Dummy Label 2", Engine.Drawn);
	}
}
