using System.Collections;
using UnityEngine;
using Xunit;

public class SessionTests
{
	[Fact]
	public void Join_a_room()
	{
		NetworkPlayer local = Arena.Join("session-join");
		Assert.NotNull(local);
		Arena.Remote remote = new Arena.Remote();
		remote.SendPlayerInfo("Remote", -1);
		Assert.True(Arena.RunUntil(() => PhotonHelper.GetPlayer(remote.Id) != null && PhotonHelper.GetPlayer(remote.Id).playerName == "Remote" && remote.Got(101).Count > 0, 5));
		Assert.Same(local, PhotonHelper.MasterPlayer);
		remote.Leave();
	}

	[Fact]
	public void Team_choice_and_spawn()
	{
		NetworkPlayer local = Arena.Join("session-spawn");
		if (!GuiPauseWindow.IsVisible()) { Input.SetKey(KeyCode.Escape, true); Engine.Step(); Input.SetKey(KeyCode.Escape, false); }
		Assert.True(Arena.RunUntil(() => Engine.Drawn.Contains("SWAT - Blue [0]"), 1));
		Engine.Click("SWAT - Blue [0]");
		Assert.True(Arena.RunUntil(() => local.physicalPlayer != null, 2));
		Engine.Run(0.5f);
		Assert.Equal(0, local.teamId);
		Assert.True(local.IsAlive);
		Assert.False(GuiPauseWindow.IsVisible());
		Assert.Equal("[" + local.playerName + "]", local.physicalPlayer.name);
		Assert.True(local.physicalPlayer.gameObject.activeInHierarchy);
	}
}
