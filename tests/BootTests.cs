/*
 * Boots the game from a fresh scene and, once the GuiPanels object appears, checks that the
 * streamed InitializeArena level can be loaded and is present. It also checks that the main menu
 * stays inactive and that the version notices are drawn.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void Boot_streams_the_bundles_and_reaches_the_locked_main_menu()
	{
		Scene.Fresh();
		GameLevels.Boot();

		Assert.True(Scene.RunUntil(() => GameObject.Find("GuiPanels") != null, 20));
		// Allows one more second after GuiPanels first appears, so the later objects and drawn
		// text have frames in which to show up.
		Engine.Run(1);

		Assert.NotNull(GameObject.Find("GuiPanels"));
		Assert.NotNull(GameObject.Find("GuiVersion"));
		Assert.True(AssetCache.CanStreamedLevelBeLoaded("InitializeArena"));
		Assert.NotNull(GameObject.Find("InitializeArena"));
		// The player's own file URL is an unlisted site: the lock holds.
		Assert.Equal(BrandManager.PlayerDomain.Unknown, BrandManager.GetPlayerDomain());
		GuiMainMenu mainMenu = (GuiMainMenu)Resources.FindObjectsOfTypeAll(typeof(GuiMainMenu))[0];
		Assert.False(mainMenu.gameObject.activeInHierarchy);
		Assert.Contains(Engine.Drawn, t => t.StartsWith("A new version has been released!"));
		Assert.Contains("Version: " + Globals.gameStartedAt, Engine.Drawn);
	}
}
