using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Displays the scoreboard of a match.
/// </summary>
public class GuiScoreboardTab : BaseTabWindow
{
    /// <summary>
    /// The avatar photo to display when the player hasn't registered.
    /// </summary>
    public Texture2D avatarUnknown;

    /// <summary>
    /// The avatar photo to display when the player is from Kongregate.
    /// </summary>
    public Texture2D avatarKongregate;

    /// <summary>
    /// The avatar photo to display when the player is logged in through a clan.
    /// </summary>
    public Texture2D avatarClan;

    /// <summary>
    /// The avatar photo to display when the player has a premium account.
    /// </summary>
    public Texture2D avatarPremium;

    /// <summary>
    /// The avatar photo to display when the player if an admin.
    /// </summary>
    public Texture2D avatarAdmin;

    /// <summary>
    /// The icon used to display the plus (+) sign.
    /// </summary>
    public Texture2D addFriend;

    /// <summary>
    /// The little skull to display when the player is dead.
    /// </summary>
    public Texture2D deadIcon;

    private Texture2D currentAvatar;

    /// <summary>
    /// The maximum number of players per team.
    /// </summary>
    public static readonly int MAX_PLAYERS_PER_TEAM = 12;

    /// <summary>
    /// The minimum slots that will be displayed in the scoreboard.
    /// </summary>
    private static readonly int MIN_SLOTS_VISIBLE_PER_TEAM = 1;

    private bool initialized;

    private GUIStyle rightAlignedLabel;

    private Color[] teamColors;

    private SortableDictionary<int, ScoreboardRecord> scoreboardPlayerList;

    private List<ScoreboardRecord>[] teamList;

    private List<ScoreboardRecord> spectatorList;

    // this is the scroll position of the scroll window
    private Vector2 scrollPosition = Vector2.zero;

    private GUIStyle tinyLabelStyle;

    private GUIStyle scoreStyle;

    private GUIStyle nameLabel;

    private GUIStyle playerBlock;

    private GUIStyle myPlayerBlock;

    private GUIStyle detailLabelStyle;

    private GUIStyle addFriendStyle;

    private GUIStyle kickStyle;

    // used to reset on match over, as the match reset might if the score limit has not been reached
    private bool resetWins;

    private int[] teamWins;

    /// <summary>
    /// Initializes the variables used by the scoreboard tab.
    /// </summary>
    private void Start()
    {
        scoreboardPlayerList = new SortableDictionary<int, ScoreboardRecord>();

        teamList = new List<ScoreboardRecord>[2];
        teamList[0] = new List<ScoreboardRecord>();
        teamList[1] = new List<ScoreboardRecord>();

        spectatorList = new List<ScoreboardRecord>();

        teamColors = new Color[2];
        teamColors[0] = new Color(109f / 255f, 167f / 255f, 203f / 255f, 1.0f);
        teamColors[1] = new Color(146f / 255f, 189f / 255f, 137f / 255f, 1.0f);

        teamWins = new int[2];
        teamWins[0] = 0;
        teamWins[1] = 0;

        EventManager eventManager = EventManagerFactory.GetEventManager();
        eventManager.AddListener<EventPlayerInfo>(AfterEventPlayerInfo, true);
        eventManager.AddListener<EventDeath>(OnEventDeath);
        eventManager.AddListener<EventPlayerLeft>(OnEventPlayerLeft);
        eventManager.AddListener<EventJoinTeam>(OnEventJoinTeam);
        eventManager.AddListener<EventRoundStatus>(OnEventRoundStatus);
        eventManager.AddListener<EventRoundOver>(OnEventRoundOver);
        eventManager.AddListener<EventMatchOver>(OnEventMatchOver);
        eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
    }

    /// <summary>
    /// Returns the GUI name of this tab.
    /// </summary>
    /// <returns>A string value with the GUI name of the tab.</returns>
    public override string GetTabName()
    {
        return "Scoreboard";
    }

    /// <summary>
    /// Overwrites the local tallies with the values from the event.
    /// </summary>
    private void OnEventRoundStatus(EventRoundStatus e)
    {
        teamWins[0] = e.teamWins0;
        teamWins[1] = e.teamWins1;
    }

    private void OnEventRoundOver(EventRoundOver e)
    {
        // Only team ids 0 and 1 count; any other winningTeam value, such as a draw, leaves the
        // tallies unchanged.
        if (e.winningTeam == 0 || e.winningTeam == 1)
        {
            teamWins[(int)e.winningTeam]++;
        }
    }

    private void OnEventMatchOver(EventMatchOver e)
    {
        // Wins are not cleared here but at the next round start, so the final tallies stay on
        // screen until then.
        resetWins = true;
    }

    private void OnEventRoundStart(EventRoundStart e)
    {
        if (resetWins)
        {
            resetWins = false;
            teamWins[0] = 0;
            teamWins[1] = 0;
        }
    }

    /// <summary>
    /// Fires when the event player info event occurs.
    /// </summary>
    /// <param name="e">The event that triggered this event.</param>
    private void AfterEventPlayerInfo(EventPlayerInfo e)
    {
        // A player seen for the first time is added to the spectator list, and AssignPlayerToTeam
        // then moves it into a team when teamId is 0 or 1.
        ScoreboardRecord scoreboardRecord;
        if (!scoreboardPlayerList.ContainsKey(e.playerId))
        {
            scoreboardRecord = new ScoreboardRecord();
            scoreboardRecord.photonPlayerID = e.playerId;
            scoreboardPlayerList.Add(e.playerId, scoreboardRecord);
            spectatorList.Add(scoreboardRecord);
        }
        else
        {
            scoreboardRecord = scoreboardPlayerList[e.playerId];
        }

        AssignPlayerToTeam(scoreboardRecord, e.teamId);
    }

    /// <summary>
    /// Fires when event join team event happens.
    /// </summary>
    /// <param name="e">The event that triggered this event.</param>
    private void OnEventJoinTeam(EventJoinTeam e)
    {
        // Join events for players not yet known through EventPlayerInfo are ignored; the record is
        // created only there.
        if (!scoreboardPlayerList.ContainsKey(e.playerId))
        {
            return;
        }

        ScoreboardRecord scoreboardRecord = scoreboardPlayerList[e.playerId];
        AssignPlayerToTeam(scoreboardRecord, e.teamId);
    }

    /// <summary>
    /// Assigns an existing player to a team.
    /// </summary>
    /// <param name="scoreboardRecord">The existing player box.</param>
    /// <param name="teamId">The current assigned team Id, where -1 is spectator, 0 is Red and 1 is Green.</param>
    private void AssignPlayerToTeam(ScoreboardRecord scoreboardRecord, int teamId)
    {
        // Removes the record from both teams first, so a player is never in two teams. A teamId
        // outside 0 and 1 leaves the record out of every team.
        for (int i = 0; i < 2; i++)
        {
            if (teamList[i].Contains(scoreboardRecord))
            {
                teamList[i].Remove(scoreboardRecord);
            }
        }

        // Joining a team takes the record off the spectator list; leaving the teams puts it back.
        if (teamId == 0 || teamId == 1)
        {
            if (spectatorList.Contains(scoreboardRecord))
            {
                spectatorList.Remove(scoreboardRecord);
            }

            teamList[teamId].Add(scoreboardRecord);
        }
        else if (!spectatorList.Contains(scoreboardRecord))
        {
            spectatorList.Add(scoreboardRecord);
        }

        // Both lists are re-sorted with the ScoreboardRecord comparison so rank and draw order
        // follow the current scores.
        teamList[0].Sort();
        teamList[1].Sort();

        new LocalEventScoreboardChanged(PhotonHelper.LocalPlayerId);
    }

    /// <summary>
    /// Fires when the event death event occurs.
    /// </summary>
    /// <param name="e">The event that triggered this event.</param>
    private void OnEventDeath(EventDeath e)
    {
		// Suicides and team swaps change no counts; a fall adds only a death to the victim. Any
		// other kill needs both attacker and victim to be known, or nothing is counted.
		if (e.damageType == EventPlayerDamage.DamageTypes.Suicide || e.damageType == EventPlayerDamage.DamageTypes.SwappedTeams)
		{
		}
		else if (e.damageType == EventPlayerDamage.DamageTypes.Fall)
		{
			if (scoreboardPlayerList.ContainsKey(e.victimId))
			{
				scoreboardPlayerList[e.victimId].GetPhotonPlayer().deaths++;
			}
		}
		else if (scoreboardPlayerList.ContainsKey(e.attackerId) && scoreboardPlayerList.ContainsKey(e.victimId))
		{
			scoreboardPlayerList[e.attackerId].GetPhotonPlayer().kills++;
			scoreboardPlayerList[e.victimId].GetPhotonPlayer().deaths++;
		}

        teamList[0].Sort();
        teamList[1].Sort();

        new LocalEventScoreboardChanged(PhotonHelper.LocalPlayerId);
    }

    /// <summary>
    /// Fires when the event player left occurs.
    /// </summary>
    /// <param name="e">The event that triggered this event.</param>
    private void OnEventPlayerLeft(EventPlayerLeft e)
    {
        if (scoreboardPlayerList.ContainsKey(e.playerId))
        {
            ScoreboardRecord scoreboardRecord = scoreboardPlayerList[e.playerId];

            // The record is dropped from the map and from every list so it is not drawn or counted
            // again.
            scoreboardPlayerList.Remove(e.playerId);

            for (int i = 0; i < 2; i++)
            {
                if (teamList[i].Contains(scoreboardRecord))
                {
                    teamList[i].Remove(scoreboardRecord);
                }
            }

            if (spectatorList.Contains(scoreboardRecord))
            {
                spectatorList.Remove(scoreboardRecord);
            }
        }

        teamList[0].Sort();
        teamList[1].Sort();

        new LocalEventScoreboardChanged(PhotonHelper.LocalPlayerId);
    }

    /// <summary>
    /// Displays the content of the scoreboard view.
    /// </summary>
    public override void OnGUITabWindow()
    {
        // Styles are built on the first OnGUI call, because GUI.skin can only be read inside
        // OnGUI, not in Start.
        if (!initialized)
        {
            rightAlignedLabel = new GUIStyle(GUI.skin.FindStyle("label"));
            rightAlignedLabel.alignment = TextAnchor.UpperRight;

            tinyLabelStyle = new GUIStyle(GUI.skin.FindStyle("tinylabel"));
            detailLabelStyle = new GUIStyle(GUI.skin.FindStyle("tinylabel"));
            detailLabelStyle.clipping = TextClipping.Clip;
            detailLabelStyle.wordWrap = false;
            detailLabelStyle.fixedWidth = 115f;
            scoreStyle = new GUIStyle(GUI.skin.FindStyle("label"));
            scoreStyle.alignment = TextAnchor.UpperRight;
            nameLabel = new GUIStyle(GUI.skin.FindStyle("label"));
            nameLabel.clipping = TextClipping.Clip;
            nameLabel.wordWrap = false;
            nameLabel.fixedWidth = 170f;

            playerBlock = new GUIStyle(GUI.skin.FindStyle("hilight"));
            playerBlock.fixedHeight = 49.0f;
            playerBlock.fixedWidth = 245.0f;
            playerBlock.wordWrap = false;
            playerBlock.clipping = TextClipping.Clip;
            // Copies the player block layout and swaps only the background, so the local player's
            // row matches the size of the others.
            myPlayerBlock = new GUIStyle(playerBlock);
            myPlayerBlock.normal.background = GUI.skin.FindStyle("white").normal.background;

            addFriendStyle = new GUIStyle();

            kickStyle = new GUIStyle(GUI.skin.FindStyle("label"));
            kickStyle.alignment = TextAnchor.MiddleCenter;

            initialized = true;
        }

        // TEAM SCORES
        GUILayout.BeginHorizontal();

        // The fixed 262 width lines the second team's heading up with its column: a 245 block plus
        // the 10 spacer and margins.
        UnityGUIHelper.ShadowLabel("SWAT (" + teamWins[0] + "/10 Wins)", GUILayout.Width(262));
        UnityGUIHelper.ShadowLabel("Militia (" + teamWins[1] + "/10 Wins)");

        GUILayout.EndHorizontal();

        // SCROLLABLE SCOREBOARD
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);

        // Drives a triangle-wave fade for the clan photo: Repeat gives 0..6, values above 3 map to
        // 4-v (e.g. 5 -> -1, 3.5 -> 0.5), then Clamp01 holds 0..1. So the clan photo fades in over
        // 1s, stays opaque, fades out, and stays hidden about 2s of each 6s cycle.
        float clanPhotoAlpha = Mathf.Repeat(Time.time, 6f);
        if (clanPhotoAlpha > 3f)
        {
            clanPhotoAlpha = 4f - clanPhotoAlpha;
        }

        clanPhotoAlpha = Mathf.Clamp01(clanPhotoAlpha);

        // PLAYER COLUMNS
        GUILayout.BeginHorizontal();

        // number of columns and teams
        for (int i = 0; i < 2; i++)
        {
            GUILayout.BeginVertical();

            // iterate through players in the team up to the specified max players for each team
            // if the team does not have any players, display the unlisted (as if there were placeholders)
            for (int j = 0; j < MAX_PLAYERS_PER_TEAM; j++)
            {
                // Skips slots past the team's size, except that at least
                // MIN_SLOTS_VISIBLE_PER_TEAM slots are always drawn, so an empty team still shows
                // one "Waiting..." placeholder.
                if (!(j < teamList[i].Count || j < MIN_SLOTS_VISIBLE_PER_TEAM))
                {
                    continue;
                }

                int playerId = -1;
                string playerNickname = string.Empty;
                string clanName = string.Empty;
                string ping = string.Empty;
                string kills = string.Empty;
                string deaths = string.Empty;
                string cash = string.Empty;
                Texture2D avatar = avatarUnknown;
                Texture2D clanAvatar = null;

                bool playerDead = false;
                bool playerRegistered = false;
                bool playerIsFriend = false;
                bool isMine = false;

                if (j < teamList[i].Count)
                {
                    NetworkPlayer photonPlayer = teamList[i][j].GetPhotonPlayer();

                    playerId = photonPlayer.playerId;
                    PlayerModel playerModel = photonPlayer.GetPlayerModel();

                    playerNickname = playerModel.GetNicknameWithClanTag();

                    kills = photonPlayer.kills.ToString();
                    deaths = photonPlayer.deaths.ToString();

                    // Shows half of the stored ping value.
                    ping = (photonPlayer.ping / 2).ToString();
                    cash = "$" + photonPlayer.GetCashManager().GetCash().ToString("#,##0");

                    // A player shows as dead only while the match is running; after MatchOver all
                    // players are drawn as alive.
                    playerDead = !photonPlayer.IsAlive && BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.MatchOver;
                    playerRegistered = playerModel.GetIsRegistered();

                    // Friend lookup runs only for registered players and only when photos are
                    // activated; otherwise the name keeps its default colour.
                    if (playerRegistered && Globals.ArePhotosActivated)
                    {
                        playerIsFriend = Globals.friendList.Contains(playerModel.GetNickname());
                    }

                    if (playerModel != null && playerModel.GetAvatarTexture() != null)
                    {
                        avatar = playerModel.GetAvatarTexture();
                    }

                    if (playerModel.GetClanId() != -1)
                    {
                        clanName = playerModel.GetClanWithoutTag();
                        clanAvatar = playerModel.GetClanPhotoTexture();
                    }

                    isMine = photonPlayer.playerId == PhotonHelper.LocalPlayerId;
                }

                // CalcSize with empty content returns the style's fixed size (245x49), and
                // GetRect(0,0) gives the current layout position; together they give the block's
                // rect before it is laid out, used for the kick hover test and the kick label.
                Vector2 playerBlockSize = playerBlock.CalcSize(new GUIContent());
                Rect playerBlockPrev = GUILayoutUtility.GetRect(0, 0);
                Rect playerBlockRect = new Rect(
                    playerBlockPrev.x, playerBlockPrev.y, playerBlockSize.x, playerBlockSize.y);

                bool fadeText = false;
                float alpha = 1.0f;

                Vector3 mousePosition = Event.current.mousePosition;

                // kick player on mouse over
                if (playerBlockRect.Contains(Event.current.mousePosition) && playerNickname != string.Empty
                    && GuiPauseWindow.IsKicking() && !isMine)
                {
                    fadeText = true;
                    alpha = 0.3f;
                    GUI.color = Color.red;

                    // send kick vote
                    if (Input.GetMouseButton(0))
                    {
                        new LocalEventVoteKick(PhotonHelper.LocalPlayerId, playerId);
                        GuiPauseWindow.StopKicking();
                    }
                }
                else if (GuiPauseWindow.IsKicking() && !isMine && playerNickname != string.Empty)
                {
                    alpha = 0.3f;
                    GUI.color = new Color(1f, 0f, 0f, 0.3f);
                }
                else // set color per team
                {
                    GUI.color = teamColors[i];
                }

                // Keeps the tint chosen above but sets alpha to 0.75 on the local player's row, so
                // GUI.color must be set before this line.
                if (isMine)
                {
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.75f);
                }

                // BEGIN PLAYER BLOCK
                GUILayout.BeginHorizontal(isMine ? myPlayerBlock : playerBlock);

                // The tint above only applies to the block background begun on the previous line;
                // it is reset here so the avatar and text are not tinted by team colour.
                GUI.color = Color.white;
                if (playerDead)
                {
                    GUI.color = Color.red;
                }

                UnityGUIHelper.ShadowTexture(avatar);
                
                if (clanAvatar != null)
                {
                    Rect previousRect = GUILayoutUtility.GetLastRect();
                    // The clan photo is drawn over the avatar's rect, sized from the avatar
                    // texture, with the current fade value multiplied into the alpha.
                    previousRect.width = avatar.width - 1;
                    previousRect.height = avatar.height;

                    GUI.color *= new Color(1f, 1f, 1f, clanPhotoAlpha);

                    GUI.DrawTexture(previousRect, clanAvatar);
                }

                GUI.color = Color.white;
                if (playerDead)
                {
                    Rect prevRect = GUILayoutUtility.GetLastRect();
                    prevRect.width = deadIcon.width;
                    prevRect.height = deadIcon.height;
                    // Offsets the skull into the avatar's lower-right area, measured from the
                    // avatar rect drawn last.
                    prevRect.x += 30.0f;
                    prevRect.y += 28.0f;

                    GUI.DrawTexture(prevRect, deadIcon);
                }

                GUILayout.Space(5.0f);

                GUILayout.BeginVertical();

                // PLAYER NICKNAME
                GUILayout.BeginHorizontal();

                if (playerRegistered)
                {
                    if (playerIsFriend)
                    {
                        GUI.color = new Color(0.4f, 1.0f, 0.4f, alpha);
                    }
                    else
                    {
                        GUI.color = new Color(1f, 1f, 1f, alpha);
                    }
                }
                else
                {
                    GUI.color = new Color(0.8f, 0.8f, 0.8f, alpha);
                }

                UnityGUIHelper.ShadowLabel(playerNickname == string.Empty ? "Waiting..." : playerNickname, nameLabel);

                GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);

                GUI.color = new Color(1f, 1f, 1f, alpha);

                GUILayout.Space(5.0f);
                GUILayout.EndHorizontal();

                // PLAYER INFO
                GUILayout.BeginHorizontal();

                GUILayout.BeginVertical();
                UnityGUIHelper.ShadowLabel("Ping: " + ping, detailLabelStyle);

                if (clanName != string.Empty)
                {
                    UnityGUIHelper.ShadowLabel("Clan: " + clanName, detailLabelStyle);
                }

                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();

                GUILayout.BeginVertical();
                UnityGUIHelper.ShadowLabel("Kills", tinyLabelStyle);
                UnityGUIHelper.ShadowLabel(kills, scoreStyle);
                GUILayout.EndVertical();

                GUILayout.Space(10.0f);

                GUILayout.BeginVertical();
                UnityGUIHelper.ShadowLabel("Deaths", tinyLabelStyle);
                UnityGUIHelper.ShadowLabel(deaths, scoreStyle);
                GUILayout.EndVertical();

                GUILayout.Space(5.0f);

                GUI.color = Color.white;

                // KICK PLAYER IF KICKING ON MOUSE OVER
                if (playerNickname != string.Empty && GuiPauseWindow.IsKicking() && !isMine)
                {
                    UnityGUIHelper.ShadowLabel(playerBlockRect, "Kick " + playerNickname, kickStyle);
                }

                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                // END PLAYER BLOCK

                GUILayout.Space(1.0f);
            }

            GUILayout.Space(1.0f);

            GUILayout.EndVertical();

            GUILayout.Space(10.0f);
        }

        GUILayout.EndHorizontal();

        // SPECTATORS COLUMN
        if (spectatorList.Count > 0)
        {
            GUI.color = Color.gray;
            GUILayout.BeginHorizontal("hilight");
            GUI.color = Color.white;

            UnityGUIHelper.ShadowLabel(" Spectators:");

            GUILayout.Space(5.0f);

            // Commas go before every entry but the first, so there is no trailing separator.
            for (int i = 0; i < spectatorList.Count; i++)
            {
                if (i > 0)
                {
                    UnityGUIHelper.ShadowLabel(",");
                    GUILayout.Space(5);
                }

                UnityGUIHelper.ShadowLabel(
                    spectatorList[i].GetPhotonPlayer().GetPlayerModel().GetNicknameWithClanTag());
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Space(5.0f);
        }

        GUILayout.Space(10.0f);
        GUILayout.EndScrollView();

        GUILayout.Space(40.0f);
    }

    /// <summary>
    /// Returns the number of players in a team.
    /// </summary>
    /// <param name="teamId">The id of the team queried. 0 for Red, 1 for Green.</param>
    /// <returns>An integer value with the number of players in a team.</returns>
    public int GetTeamPlayerCount(int teamId)
    {
        if (teamId == 0 || teamId == 1)
        {
            return teamList[teamId].Count;
        }

        return 0;
    }

    /// <summary>
    /// Returns the number of players that are still alive in a team.
    /// </summary>
    /// <param name="teamId">The id of the team queried. 0 for Red, 1 for Green.</param>
    /// <returns>An integer value with the alive count for the team.</returns>
    public int GetAliveTeamPlayerCount(int teamId)
    {
        int count = 0;

        // teamId is used as an index with no range check here, so only 0 or 1 may be passed.
        foreach (ScoreboardRecord record in teamList[teamId])
        {
            if (record.GetPhotonPlayer().IsAlive)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the list of players' ID that are still alive in a team.
    /// </summary>
    /// <param name="teamId">The teamId queried. 0 for Red, 1 for Green.</param>
    /// <returns>A list of players' IDs.</returns>
    public List<int> GetAliveTeamPlayerIds(int teamId)
    {
        List<int> teamMembers = new List<int>();

        foreach (ScoreboardRecord record in teamList[teamId])
        {
            if (record.GetPhotonPlayer().IsAlive)
            {
                teamMembers.Add(record.photonPlayerID);
            }
        }

        return teamMembers;
    }

    /// <summary>
    /// Gets the team wins for the Team Id.
    /// </summary>
    /// <param name="teamId">The teamId queried. 0 for Red, 1 for Green.</param>
    /// <returns>The number of rounds won.</returns>
    public int GetTeamWins(int teamId)
    {
        // teamId must be 0 or 1; there is no range check.
        return this.teamWins[teamId];
    }

    /// <summary>
    /// Returns the list of players' ID that are in a team.
    /// </summary>
    /// <param name="teamId">The teamId queried. 0 for Red, 1 for Green.</param>
    /// <returns>A list of players' IDs.</returns>
    public List<int> GetTeamPlayerIds(int teamId)
    {
        List<int> teamMembers = new List<int>();

        foreach (ScoreboardRecord record in teamList[teamId])
        {
            teamMembers.Add(record.photonPlayerID);
        }

        return teamMembers;
    }

    /// <summary>
    /// Returns the place a player has in a team.
    /// </summary>
    /// <param name="playerId">The player Id to search for.</param>
    /// <param name="teamId">The teamId queried. 0 for Red, 1 for Green.</param>
    /// <returns>An integer value with the rank of the player.</returns>
    public int GetPlayerTeamRank(int playerId, int teamId)
    {
        // Returns the zero-based place in the sorted team; if the player isn't found it returns
        // the team count.
        int playerIndex = 0;

        foreach (ScoreboardRecord record in teamList[teamId])
        {
            if (record.photonPlayerID == playerId)
            {
                break;
            }

            playerIndex++;
        }

        return playerIndex;
    }

    /// <summary>
    /// Returns the player index to sort the team list.
    /// </summary>
    /// <param name="playerId">The player Id to search for.</param>
    /// <param name="teamId">The teamId queried. 0 for Red, 1 for Green.</param>
    /// <returns>An integer value with the player's index.</returns>
    public int GetPlayerTeamIndex(int playerId, int teamId)
    {
        // Counts team members with a lower player ID, giving an ID-ordered index that doesn't
        // depend on the score sort. An invalid teamId returns 0.
        int playerIndex = 0;

        if (teamId == 0 || teamId == 1)
        {
            foreach (ScoreboardRecord record in teamList[teamId])
            {
                if (record.GetPhotonPlayer().playerId < playerId)
                {
                    playerIndex++;
                }
            }
        }

        return playerIndex;
    }
}
