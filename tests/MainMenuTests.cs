/*
 * Drives the main menu through the test engine. Each test starts a fresh player and sets prefs,
 * environment variables and static globals. It then loads the menu level or builds its own NGUI
 * objects, steps frames, clicks drawn captions and checks the active panels, drawn text, saved
 * prefs and events heard. Menu copies the boot order: the brand has about a second to settle
 * before the menu level loads. Click waits after each click so slides finish. Static fields on
 * BrandManager, Globals and the option tabs outlive a test, so Dispose puts them back, and several
 * tests reset CustomInput or the event managers first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : IDisposable
{
	/// <summary>
	/// Captured at construction so Dispose can restore it. xUnit builds a new instance for each
	/// test, so each test gets back the value it started with, even after
	/// Debug_console_and_screenshot overwrites it.
	/// </summary>
	readonly string version = Globals.gameStartedAt;

	// Leaves the brand undetected again, as at the player's start, for the tests that follow.
	public void Dispose()
	{
		Scene.SetStatic(typeof(BrandManager), "playerDomain", BrandManager.PlayerDomain.Uninitialized);
		Scene.SetStatic(typeof(BrandManager), "brand", string.Empty);
		// Profile sets hasClans and other tests set isRegistered; clearing both keeps the next
		// test from starting as a registered player with clans.
		Globals.isRegistered = Globals.hasClans = false;
		Globals.gameStartedAt = version;
	}


	// A fresh player (no prefs but those given) whose page is the given URL: boot's Console and BrandManager, then
	// the main menu level.
	static void Menu(string url, string nickname)
	{
		// Everything below is set after Scene.Fresh, so it is the only setup this player starts
		// with.
		Scene.Fresh();
		EventManagerFactory.Reset();
		// A leftover message would open the menu on the Error panel, as
		// Start_panel_is_profile_without_a_profile_else_error_with_a_message shows.
		GuiError.errorMessage = string.Empty;
		Globals.isRegistered = false;
		// A null url sets nothing here; Lock_holds_on_an_unlisted_site relies on that to end with
		// an Unknown domain.
		if (url != null) Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", url);
		// A null nickname means no profile: the menu opens on the Profile panel with a generated
		// name.
		if (nickname != null) PlayerPrefs.SetString("PlayerModel.nickname", nickname);
		new GameObject("BrandManager").AddComponent<BrandManager>();
		// Gives BrandManager just over a simulated second of frames before the main menu level is
		// loaded.
		Engine.Run(1.1f);
		GameLevels.MainMenu();
		Engine.Run(0.5f);
	}

	static void Click(string text)
	{
		// Waits a full second after each click so a slide it starts has finished before the next
		// click or assertion. Menu_navigation's near-zero panel offset check depends on this.
		Engine.Click(text);
		Engine.Run(1);
	}

	[Fact]
	public void Menu_navigation()
	{
		Menu(Scene.Portal, "Shooter123");
		// Collects each EventPanels raised from here on, in order, so the full path through the
		// panels can be checked at the end.
		List<EventPanels> panels = Scene.Heard<EventPanels>();

		Assert.Equal(BrandManager.PlayerDomain.NPlay, BrandManager.GetPlayerDomain());
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.MainMenu));
		foreach (string button in new[] { "Find an Online Game", "My Profile", "Options", "More Maps" })
			Assert.Contains(button, Engine.Drawn);

		Click("Options");
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.Options));
		Assert.Contains("Controls", Engine.Drawn);
		// Every visit returns through the main menu, which is why MainMenu sits between the other
		// panels in the expected list.
		Click("Main Menu");
		Click("My Profile");
		Assert.Contains("Shooter123", Engine.Drawn);
		Click("Continue to Main Menu");
		Click("Find an Online Game");

		Assert.Equal(new[] { "Options", "MainMenu", "Profile", "MainMenu", "ServerBrowser" }, panels.ConvertAll(e => e.panel.ToString()));
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.ServerBrowser));
		// A near-zero offset means the server browser has finished sliding into place, not only
		// become active.
		Assert.True(GuiPanels.GetNormalizedPanelOffset(GuiPanels.Panel.ServerBrowser).magnitude < 0.01f);
	}

	[Fact]
	public void Lock_holds_on_an_unlisted_site()
	{
		// With no page URL the domain stays Unknown and the menu draws the new-version notice.
		Menu(null, "Shooter123");

		Assert.Equal(BrandManager.PlayerDomain.Unknown, BrandManager.GetPlayerDomain());
		Assert.Contains(Engine.Drawn, t => t.StartsWith("A new version has been released!"));
	}

	[Fact]
	public void Start_panel_is_profile_without_a_profile_else_error_with_a_message()
	{
		Menu(Scene.Portal, null);
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.Profile));

		// A second fresh player in the same test. This one has a profile and a pending error and
		// loads the menu directly, without the brand step.
		Scene.Fresh();
		PlayerPrefs.SetString("PlayerModel.nickname", "Shooter123");
		GuiError.errorMessage = "Lost connection";
		GameLevels.MainMenu();
		Engine.Run(0.5f);
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.Error));
		Assert.Contains("Lost connection", Engine.Drawn);

		Click("Continue");
		// Continuing clears the stored message, so a later menu load no longer opens on the Error
		// panel.
		Assert.Equal(string.Empty, GuiError.errorMessage);
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.MainMenu));
	}

	[Fact]
	public void Options()
	{
		Menu(Scene.Portal, "Shooter123");
		// Collects the gameplay-option events so each click can be matched to the key and value it
		// raised.
		List<EventGameplayOption> options = Scene.Heard<EventGameplayOption>();

		Click("Options");
		Click("Big");
		Click("Third Person");
		// A repeated caption is clicked at its n-th button: Accuracy's Hold, Show Ping's Enabled.
		Click("Hold#2");
		Click("Enabled#3");
		Assert.Equal(0, PlayerPrefs.GetInt("AccuracyToggle"));
		Assert.Contains(options, e => e.key + "=" + e.value == "ShowPing=True");
		Assert.Equal(2, PlayerPrefs.GetInt("CrosshairStyle"));
		Assert.Equal(ThirdPersonCamera.PreferenceName, PlayerPrefs.GetString("CameraView"));
		Assert.Contains(options, e => e.key + "=" + e.value == "CrosshairStyle=2");
		Assert.Contains(options, e => e.key + "=" + e.value == "CameraView=" + ThirdPersonCamera.PreferenceName);
	}

	[Fact]
	public void Options_are_loaded_back_when_the_menu_is_built_again()
	{
		Menu(Scene.Portal, "Shooter123");
		Click("Options");
		Click("Stay");
		Click("Enabled");
		// The statics are overwritten after the clicks, so the values asserted below can only come
		// from prefs read back when the level reloads.
		GuiGameplayOptionsTab.crosshairStyle = 1;
		GuiGameplayOptionsTab.invertCamera = false;

		Application.LoadLevel("MainMenu_NGUI");
		Engine.Run(0.5f);

		// 4 is the style the Stay click saved, and true is what the Enabled click saved.
		Assert.Equal(4, GuiGameplayOptionsTab.crosshairStyle);
		Assert.True(GuiGameplayOptionsTab.invertCamera);
	}

	[Fact]
	public void Controls_tab_rebinds_a_key_and_resets_to_defaults()
	{
		Menu(Scene.Portal, "Shooter123");
		// Defaults first, so W is bound to MoveForward whatever an earlier test rebound.
		CustomInput.ResetToDefaults();
		Click("Options");
		Click("Controls");
		// Clicking a key's caption starts a rebind for that action and waits for the next key
		// press.
		Click("W");
		Assert.Contains("\nPress the key you want to use for 'Forward':\n", Engine.Drawn);
		Scene.Press(KeyCode.UpArrow);

		Assert.Equal(KeyCode.UpArrow, CustomInput.GetKeyForAction(CustomInput.Action.MoveForward));
		Assert.Equal((int)KeyCode.UpArrow, PlayerPrefs.GetInt("Action.MoveForward"));
		Engine.Step();
		Assert.Contains("UpArrow", Engine.Drawn);

		Click("Reset to Defaults");
		Assert.Equal(KeyCode.W, CustomInput.GetKeyForAction(CustomInput.Action.MoveForward));
		// A reset deletes the saved binding key instead of writing the default value into it.
		Assert.False(PlayerPrefs.HasKey("Action.MoveForward"));
	}

	[Fact]
	public void Profile()
	{
		// Clan data is set before the menu loads, so the profile offers one clan and starts on
		// none.
		Globals.loadedClanInfo = new List<ClanInfo> { new ClanInfo { id = 7, title = "[ABC] Wolves" } };
		Globals.hasClans = true;
		Globals.MyClan = null;
		Menu(Scene.Portal, null);
		// Read right after the menu loads, so this is the generated name the typed text is
		// appended to.
		string generated = PlayerPrefs.GetString("PlayerModel.nickname");
		// With no saved nickname, Shooter plus a number from 100 to 999 is generated and saved at
		// once.
		Assert.Matches("^Shooter[1-9][0-9][0-9]$", generated);
		Assert.Contains(generated, Engine.Drawn);
		Assert.Contains("- None -", Engine.Drawn);

		Engine.Type("[Ace]_of_the_squad");
		Engine.Run(0.2f);
		// A typed backspace and the Backspace key each erase the character before them.
		Engine.Type("\b");
		Scene.Press(KeyCode.Backspace);
		// The arrow moves the clan choice from - None - to the one loaded clan. Its id, 7, is then
		// saved and set as MyClan.
		Click(">");
		Click("Continue to Main Menu");

		// Cut to 20 characters, brackets dropped, the last two erased.
		string expected = generated + "Ace_of";
		Assert.Equal(expected, PlayerPrefs.GetString("PlayerModel.nickname"));
		Assert.Equal(expected, Globals.nickname);
		Assert.Equal(7, PlayerPrefs.GetInt("SelectedClanId"));
		Assert.Equal(7, Globals.MyClan.id);
		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.MainMenu));
	}

	[Fact]
	public void Debug_console_and_screenshot()
	{
		// This build is older than the site's: the main menu's version check warns on the menu's console.
		Scene.Fresh();
		// A build version older than the site's makes the version check warn. Dispose restores the
		// field afterwards.
		Globals.gameStartedAt = "1.8.3.8";
		Scene.BootOnPortal();
		Engine.Run(1);
		// The warning goes only to the console, which stays hidden until the back-quote key opens
		// it.
		Assert.DoesNotContain("New Version Available!", Engine.Drawn);

		Scene.Press(KeyCode.BackQuote);
		Assert.True(Console.IsEnabled());
		Assert.Contains("New Version Available!", Engine.Drawn);

		// Console output is captured around the C press to read the screenshot log line. The
		// finally block restores stdout even if the press throws, so later tests still write to
		// the real output.
		StringWriter output = new StringWriter();
		TextWriter stdout = System.Console.Out;
		System.Console.SetOut(output);
		try { Scene.Press(KeyCode.C); }
		finally { System.Console.SetOut(stdout); }
		Assert.DoesNotContain("New Version Available!", Engine.Drawn);
		Assert.Contains("CaptureScreenshot: Screenshot_1.png", output.ToString());
		// The first capture is written as Screenshot_1, and the index is then advanced, so one
		// capture leaves it at 2.
		Assert.Equal(2, ((CaptureScreenshot)UnityEngine.Object.FindObjectOfType(typeof(CaptureScreenshot))).screenshotIndex);
	}


	/// <summary>
	/// Creates a named UILabel under parent; the NGUI tests use its text as drawn text and as a
	/// click target.
	/// </summary>
	static UILabel Label(string name, string text, Transform parent)
	{
		UILabel label = Scene.Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	[Fact]
	public void Graphics_options_saved_are_applied_at_start()
	{
		Scene.Fresh();
		EventManagerFactory.Reset();
		// The saved graphics settings are written before the menu loads, so they are in place when
		// it starts.
		PlayerPrefs.SetInt("QualityLevel", (int)QualityLevel.Beautiful);
		PlayerPrefs.SetInt("ImageEffects", 1);
		PlayerPrefs.SetInt("WaterMode", (int)Water.WaterMode.Reflective);
		PlayerPrefs.SetInt("RenderingPath", (int)RenderingPath.Forward);
		PlayerPrefs.SetInt("LOD", 300);
		// Built inactive and activated only after GameLevels.MainMenu, so the camera and water
		// first wake after the menu has started.
		GameObject cam = Scene.Inactive("Main Camera");
		cam.AddComponent<Camera>();
		BloomAndFlares bloom = cam.AddComponent<BloomAndFlares>();
		// Bloom starts off, so finding it on afterwards can only come from the ImageEffects pref
		// of 1.
		bloom.enabled = false;
		cam.AddComponent<ImageEffectsToggle>();
		Light sun = new GameObject("Sun").AddComponent<Light>();
		sun.type = LightType.Directional;
		GameObject pond = Scene.Inactive("Water");
		WaterLOD waterLOD = pond.AddComponent<WaterLOD>();
		waterLOD.water = pond.AddComponent<Water>();
		GameLevels.MainMenu();
		cam.SetActive(true);
		pond.SetActive(true);
		Engine.Run(0.2f);

		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
		Assert.Equal(300, Shader.globalMaximumLOD);
		Assert.True(bloom.enabled);
		Assert.Equal(RenderingPath.Forward, cam.GetComponent<Camera>().renderingPath);
		Assert.Equal(LightShadows.None, sun.shadows);
		Assert.Equal(Water.WaterMode.Reflective, waterLOD.water.m_WaterMode);
	}

	[Fact]
	public void Option_store_binds_NGUI_controls_and_saves_under_Options_keys()
	{
		Scene.Fresh();
		// Saved under the Options. prefix as index 2, which the multi-option button shows as
		// Static, the third entry in its list.
		PlayerPrefs.SetInt("Options.CrosshairStyle", 2);
		// Built inactive so every binder and label exists before the OptionManager and binders all
		// wake on SetActive.
		GameObject root = Scene.Inactive("Options");
		root.AddComponent<OptionManager>();
		GameObject box = Scene.Child(root.transform, "ShowPing").gameObject;
		box.AddComponent<BoxCollider>();
		box.AddComponent<UICheckbox>();
		box.AddComponent<NBindCheckbox>().optionName = "ShowPing";
		Label("Caption", "Show Ping", box.transform);
		// The label binder fills the format with the option's value, giving Ping shown: False
		// before the click.
		NBindLabel pingLabel = Label("Ping", "", root.transform).gameObject.AddComponent<NBindLabel>();
		pingLabel.optionName = "ShowPing";
		pingLabel.format = "Ping shown: {0}";
		GameObject cross = Scene.Child(root.transform, "Crosshair").gameObject;
		cross.AddComponent<UIMultiOptionButton>().options = new List<string> { "Small", "Big", "Static", "Stay" };
		cross.AddComponent<NBindMultiOption>().optionName = "CrosshairStyle";
		Label("Value", "", cross.transform);
		root.SetActive(true);
		Engine.Run(0.1f);

		Assert.Contains("Ping shown: False", Engine.Drawn);
		Assert.Contains("Static", Engine.Drawn);

		Engine.Click("Show Ping");
		Engine.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Options.ShowPing"));
		Assert.True(box.GetComponent<UICheckbox>().isChecked);
		Assert.Contains("Ping shown: True", Engine.Drawn);
		Assert.True(OptionManager.GetInstance().GetBool("ShowPing"));
		// Setting an option that no binder declared throws instead of creating it.
		Assert.Throws<KeyNotFoundException>(() => OptionManager.GetInstance().Set("NoSuchOption", true));

		// A listener may detach itself while told the value; the ones after it are still told.
		OneShotListener first = new GameObject("First").AddComponent<OneShotListener>();
		OneShotListener second = new GameObject("Second").AddComponent<OneShotListener>();
		OptionManager.GetInstance().AttachFunction("ShowPing", first.gameObject, "SetValue");
		OptionManager.GetInstance().AttachFunction("ShowPing", second.gameObject, "SetValue");
		// Each listener is told of the first set and removes itself, so the second set reaches
		// neither: one call each. If a removal during notification skipped the next listener,
		// second would stay at zero.
		OptionManager.GetInstance().Set("ShowPing", false);
		OptionManager.GetInstance().Set("ShowPing", true);
		Assert.Equal(1, first.calls);
		Assert.Equal(1, second.calls);
	}

	// Detaches itself from the ShowPing option once told its value.
	class OneShotListener : MonoBehaviour
	{
		public int calls;

		void SetValue(object value)
		{
			calls++;
			// The removal happens while the manager is still notifying listeners, which is the
			// case under test.
			OptionManager.GetInstance().RemoveFunction("ShowPing", gameObject, "SetValue");
		}
	}

	[Fact]
	public void Profile_window_fills_a_registered_players_nickname_and_clans()
	{
		Scene.Fresh();
		EventManagerFactory.Reset();
		// The flag is set only for the window's start-up and cleared right after the frames run.
		Globals.isRegistered = true;
		Globals.nickname = "Registered1";
		Globals.loadedClanInfo = new List<ClanInfo> { new ClanInfo { id = 7, title = "[ABC] Wolves" } };
		GameObject root = Scene.Inactive("ProfileWindow");
		ProfileWindow window = root.AddComponent<ProfileWindow>();
		window.isRegisteredGroup = new GameObject("Registered");
		window.isNotRegisteredGroup = new GameObject("NotRegistered");
		window.nicknameLabel = Label("Nickname", "", root.transform);
		window.avatarTexture = new GameObject("Avatar").AddComponent<UITexture>();
		window.avatarTexture.material = new Material((Shader)null);
		GameObject clan = Scene.Child(root.transform, "ActiveClan").gameObject;
		window.activeClan = clan.AddComponent<UIMultiOptionButton>();
		Label("Value", "", clan.transform);
		root.SetActive(true);
		Engine.Run(0.1f);
		Globals.isRegistered = false;

		Assert.Contains("Registered1", Engine.Drawn);
		Assert.True(window.isRegisteredGroup.activeSelf);
		Assert.False(window.isNotRegisteredGroup.activeSelf);
		// The list starts with an empty choice, followed by each loaded clan title.
		Assert.Equal(new List<string> { "- Empty -", "[ABC] Wolves" }, window.activeClan.options);
	}

	[Fact]
	public void Taskbar_restores_the_saved_volume_and_the_fullscreen_key_toggles_unless_typing()
	{
		Menu(Scene.Portal, "Shooter123");
		// Volume 0 is saved before the taskbar wakes, so the listener volume it restores reads 0.
		PlayerPrefs.SetFloat("AudioVolume", 0);
		CustomInput.ResetToDefaults();
		GameObject taskbar = Scene.Inactive("GuiTaskbar");
		GuiTaskbar bar = taskbar.AddComponent<GuiTaskbar>();
		bar.guiSkin = GameLevels.Skin;
		bar.iconEnterFullscreen = bar.iconExitFullscreen = bar.iconSfxOn = bar.iconSfxOff = bar.tooltipIcon = Scene.Tex(32, 32);
		taskbar.SetActive(true);
		Assert.Equal(0, AudioListener.volume);
		// The sound icon (drawn while the pause window shows, as at the start), clicked by its tooltip, turns the sound on and saves it.
		Scene.SetStatic(typeof(GuiPauseWindow), "isVisible", true);
		Engine.Click("Sound Is Off");
		Engine.Step();
		Assert.Equal(1, PlayerPrefs.GetFloat("AudioVolume"));

		Scene.Press(KeyCode.F);
		Assert.True(Screen.fullScreen);

		// A selected input field with DisableFullscreen stops F from toggling while typing. After
		// the field is destroyed, the flag is set back by hand before F works again.
		GameObject field = Scene.Inactive("ChatInput");
		field.AddComponent<UIInput>().selected = true;
		field.AddComponent<DisableFullscreen>();
		field.SetActive(true);
		Engine.Step();
		Scene.Press(KeyCode.F);
		Assert.True(Screen.fullScreen);
		UnityEngine.Object.Destroy(field);
		Engine.Step();
		GuiTaskbar.canEnterFullscreen = true;
		Scene.Press(KeyCode.F);
		Assert.False(Screen.fullScreen);
		// Held over several frames, the key toggles once.
		Input.SetKey(KeyCode.F, true);
		Engine.Run(0.2f);
		Input.SetKey(KeyCode.F, false);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void NGUI_panels_follow_the_slide_with_version_label_tips_and_fading_notice()
	{
		Menu(Scene.Portal, "Shooter123");
		// The panel and the notice are built inactive with all their parts, then activated so they
		// wake in the same frame.
		GameObject panel = Scene.Inactive("OptionsPanel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIMenuPanel>().panel = GuiPanels.Panel.Options;
		TransitionFade fade = panel.AddComponent<TransitionFade>();
		fade.to = 1;
		// LabelProcessor replaces the bracketed token with Globals.gameStartedAt, so the label
		// draws v followed by it.
		UILabel version = Label("Version", "v[Globals.Version]", panel.transform);
		version.gameObject.AddComponent<LabelProcessor>();
		GameObject button = Scene.Child(panel.transform, "SettingsButton").gameObject;
		button.AddComponent<BoxCollider>();
		button.AddComponent<UISetActivePanel>().activatePanel = GuiPanels.Panel.Options;
		UIButtonControlledObject shows = button.AddComponent<UIButtonControlledObject>();
		shows.target = Scene.Inactive("Tips");
		Label("Caption", "Settings", button.transform);
		TipsWindow tips = shows.target.AddComponent<TipsWindow>();
		tips.tipsLabel = Label("Tip", "", shows.target.transform);
		tips.enabledColor = Color.white;
		GameObject notice = Scene.Inactive("InvalidPassword");
		notice.AddComponent<InvalidPasswordWindow>().fadeOutElements = new[] { Label("Message", "Invalid password", notice.transform).gameObject };
		panel.SetActive(true);
		notice.SetActive(true);
		Engine.Step();

		// An inactive panel waits a full screen height below its place until it is chosen.
		Assert.Equal(new Vector3(0, -Screen.height, 0), panel.transform.localPosition);
		Assert.Contains("v" + Globals.gameStartedAt, Engine.Drawn);
		Assert.Contains("Invalid password", Engine.Drawn);

		Engine.Click("Settings");
		// Three seconds cover the slide, the version label's fade to full alpha and the notice's
		// fade-out.
		Engine.Run(3);

		Assert.True(GuiPanels.isPanelActive(GuiPanels.Panel.Options));
		Assert.True(panel.transform.localPosition.magnitude < 1);
		// The main camera moves with the slide and ends 10 units lower.
		Assert.True((Camera.main.transform.localPosition - new Vector3(0, -10, 0)).magnitude < 0.01f);
		Assert.Equal(1, version.color.a);
		Assert.True(shows.target.activeSelf);
		// The tip shown is one line of the Tips.txt data file.
		Assert.Contains(tips.tipsLabel.text, File.ReadAllLines(Path.Combine(Scene.Data, "Properties", "Tips.txt")));
		Assert.False(notice.activeSelf);
		// A toggling button flips its target once a click.
		shows.action = UIButtonControlledObject.Action.ToggleActive;
		Engine.Click("Settings");
		Engine.Step();
		Assert.False(shows.target.activeSelf);
	}
}
