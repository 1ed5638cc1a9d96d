/*
 * Draws the left column of the pause screen: vote-kick and main-menu buttons, a block of current
 * server facts and, once a local player exists, buttons to join either team. Choosing a team
 * checks a balance rule against the scoreboard's team counts. A refused choice shows a message for
 * up to ten seconds. An accepted one sets the local player's team, builds a join event and closes
 * the pause window. ChooseTeamWindow is called from GuiPauseWindow's OnGUI while that window is
 * visible, so all its layout calls run inside OnGUI.
 */
using UnityEngine;

public class GuiGameLogicTeam : MonoBehaviour {
    private Rect startRect;
    public GUISkin guiSkin;

    public GuiPauseWindow guiPauseWindow;
    public GuiScoreboardTab guiScoreboard;

    private string errorString = string.Empty;
    /// <summary>
    /// Time.time after which the error message is cleared; checked only while the column is drawn.
    /// </summary>
    private float errorStringExireTime = 0;

    void Awake()
    {
        // Every control here is placed relative to this rect: x 40, y 130, 200 by 27.
        startRect = new Rect(40, 130, 200, 27);
    }

    public void ChooseTeamWindow()
    {
        // One button starts and cancels kick mode, labeled from the shared static flag.
        string buttonString = GuiPauseWindow.IsKicking() ? "Cancel " : "Vote Kick";

        Rect kickButtonScreenPosition = startRect;
        // The kick button sits at y 380 and the main-menu button 40 below at 420. The server facts
        // go 120 above at 260, in a 300 by 100 area.
        kickButtonScreenPosition.y = kickButtonScreenPosition.y + 250;

        if (UnityGUIHelper.ShadowButton(kickButtonScreenPosition, buttonString))
        {
            guiPauseWindow.ToggleKickMode();
        }

       
        Rect menuButtonScreenPosition = kickButtonScreenPosition;
        menuButtonScreenPosition.y += 40;

        if (UnityGUIHelper.ShadowButton(menuButtonScreenPosition, "Back to Main Menu"))
        {
            Application.LoadLevel("MainMenu_NGUI");
        }


        Rect screenInfoRect = kickButtonScreenPosition;
        screenInfoRect.y -= 120;

        screenInfoRect.width = 300;
        screenInfoRect.height = 100;

        GUILayout.BeginArea(screenInfoRect);
        GUILayout.BeginVertical();



        GUILayout.BeginHorizontal();
        GUI.color = ColorHelper.hilight;
        GUILayout.BeginHorizontal("hilight", GUILayout.Width(130));
        GUI.color = Color.white;
        UnityGUIHelper.ShadowLabel(" Current Server:");
        GUILayout.EndHorizontal();
        // Each fact row draws its label even without a BestServer; only the value is skipped.
        if (Globals.BestServer != null)
        {
            UnityGUIHelper.ShadowLabel(" " + Globals.BestServer.serverInfo.name);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.color = ColorHelper.hilight;
        GUILayout.BeginHorizontal("hilight", GUILayout.Width(130));
        GUI.color = Color.white;
        UnityGUIHelper.ShadowLabel(" Current Map:");
        GUILayout.EndHorizontal();
        if (Globals.BestServer != null)
        {
            UnityGUIHelper.ShadowLabel(" " + Globals.BestServer.GetArena().name);
        }
        GUILayout.EndHorizontal();
        
        
        
        GUILayout.BeginHorizontal();
        GUI.color = ColorHelper.hilight;
        GUILayout.BeginHorizontal("hilight", GUILayout.Width(130));
        GUI.color = Color.white;
        UnityGUIHelper.ShadowLabel(" Player Limit:");
        GUILayout.EndHorizontal();
        if (Globals.BestServer != null)
        {
            // The count comes from PhotonHelper's player list, the limit from the server info.
            string message = " " + PhotonHelper.GetPlayers().Count + " / " + Globals.BestServer.serverInfo.max_players;
            UnityGUIHelper.ShadowLabel(message);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.color = ColorHelper.hilight;
        GUILayout.BeginHorizontal("hilight", GUILayout.Width(130));
        GUI.color = Color.white;
        UnityGUIHelper.ShadowLabel(" Game mode:");
        GUILayout.EndHorizontal();
        if (Globals.BestServer != null)
        {
            UnityGUIHelper.ShadowLabel(" " + Globals.BestServer.GetGameMode().ToString());
        }
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        GUI.color = ColorHelper.hilight;
        GUILayout.BeginHorizontal("hilight", GUILayout.Width(130));
        GUI.color = Color.white;
        UnityGUIHelper.ShadowLabel(" Ping Limit:");
        GUILayout.EndHorizontal();
        if (Globals.BestServer != null)
        {
            UnityGUIHelper.ShadowLabel(" " + Globals.BestServer.serverInfo.ping_limit);
        }
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        GUI.color = ColorHelper.hilight;
        GUILayout.BeginHorizontal("hilight", GUILayout.Width(130));
        GUI.color = Color.white;
        UnityGUIHelper.ShadowLabel(" Server Location:");
        GUILayout.EndHorizontal();
        if (Globals.BestServer != null)
        {
            UnityGUIHelper.ShadowLabel(" " + Globals.BestServer.GetServerLocation());
        }
        GUILayout.EndHorizontal();
                
        GUILayout.EndVertical();
        GUILayout.EndArea();
        
        kickButtonScreenPosition = startRect;

        // Without a local player the team section is not drawn, since ChooseTeam reads and writes
        // that player.
        if (PhotonHelper.LocalPlayer == null)
        {
            return;
        }

        // Team section: heading at y 130, SWAT at 180, Militia at 220, then the error line at 260,
        // 100 pixels wider.
        UnityGUIHelper.ShadowLabel(kickButtonScreenPosition, "Choose a Team" );
        kickButtonScreenPosition.y += 50;

        int playerCount = guiScoreboard.GetTeamPlayerCount((int)GameLogicTeam.Team.SWAT);
        
        if (UnityGUIHelper.ShadowButton(kickButtonScreenPosition, "SWAT - Blue [" + playerCount + "]"))
        {
            ChooseTeam((int)GameLogicTeam.Team.SWAT );
        }
        kickButtonScreenPosition.y += 40;

        playerCount = guiScoreboard.GetTeamPlayerCount((int)GameLogicTeam.Team.Militia);

        if (UnityGUIHelper.ShadowButton(kickButtonScreenPosition, "Militia - Green [" + playerCount + "]"))
        {
            ChooseTeam((int)GameLogicTeam.Team.Militia );
        }
        kickButtonScreenPosition.y += 40;

        kickButtonScreenPosition.width += 100;

        if (errorString != string.Empty)
        {
            UnityGUIHelper.ShadowLabel(kickButtonScreenPosition, errorString);
            // The message stays ten seconds from the last choice and clears on the first draw
            // after that.
            if (Time.time > errorStringExireTime)
            {
                errorString = string.Empty;
            }
        }

      
    }

    /// <summary>
    /// A player with no team (-1) may join only if the target has no more players than the other
    /// team and is under MAX_PLAYERS_PER_TEAM: 3 against 2 is refused, 2 against 2 allowed. The
    /// other team is whichever of 0 and 1 teamId is not.
    /// </summary>
    private void ChooseTeam(int teamId)
    {
        errorString = string.Empty;

        errorStringExireTime = Time.time + 10;

        if (PhotonHelper.LocalPlayer.teamId == -1)
        {
            // no prev team.  see if they can pick it.

            int playerCount = guiScoreboard.GetTeamPlayerCount(teamId);

            int otherTeamPlayerCount = guiScoreboard.GetTeamPlayerCount(teamId == 0 ? 1 : 0);

            if (playerCount > otherTeamPlayerCount || playerCount >= GuiScoreboardTab.MAX_PLAYERS_PER_TEAM)
            {
                errorString = "Too many players on that team";
            }
        }
        else if (PhotonHelper.LocalPlayer.teamId != teamId)
        {
            // previous team, and different so check

            int playerCount = guiScoreboard.GetTeamPlayerCount(teamId);
            // Leaving the other team lowers its count by one: moving from a team of 4 to one of 3
            // compares 3 with 3 and is allowed; with 4 on the target, 4 > 3 refuses.
            int otherTeamPlayerCount = guiScoreboard.GetTeamPlayerCount(teamId == 0 ? 1 : 0) - 1;

            if (playerCount > otherTeamPlayerCount || playerCount >= GuiScoreboardTab.MAX_PLAYERS_PER_TEAM )
            {
                errorString = "Too many players on that team";
            }
            
        }
        else
        {
            // back to orginal team, so let them switch whenever they want
            guiPauseWindow.ToggleVisible();
            return;
        }

        if (errorString != string.Empty)
        {
            return;
        }

        // A living player who switches gets an EventDeath naming them as both attacker and victim,
        // with the SwappedTeams damage type, built before teamId changes.
        if (PhotonHelper.LocalPlayer.IsAlive)
        {
            // you JUST died, so remove it from the score
            var localEvent = new EventDeath(
                PhotonHelper.LocalPlayer.playerId,
                PhotonHelper.LocalPlayer.playerId,
                EventPlayerDamage.DamageTypes.SwappedTeams,
                WeaponModel.WeaponType.None
                );
        }

        // teamId is set locally before the join event is built; the window is visible here, so the
        // toggle closes it.
        PhotonHelper.LocalPlayer.teamId = teamId;
        new EventJoinTeam(PhotonHelper.LocalPlayer.playerId, (byte)teamId);
        guiPauseWindow.ToggleVisible();
    }
}
