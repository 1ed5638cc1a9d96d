/*
 * Keeps one counter per team showing how many of its players are alive. Four global events (player
 * info, death, player left and spawn) all lead to the same recount, which walks every player,
 * keeps those on the team who are alive, and writes the total to both the number and its shadow.
 * Start colors the texts and registers the listeners but does not recount, so the numbers keep
 * their starting text until the first of these events. A separate gameplay-option listener moves
 * the whole panel off screen or back when the HUD setting changes.
 */
using UnityEngine;

/// <summary>
/// Shows how many players are alive on each team, recounted from the full player list on each join,
/// death, leave or spawn event.
/// </summary>
public class GuiPlayersAlive : MonoBehaviour
{
    /// <summary>
    /// Serializable so each team's header, number and shadow texts can be assigned in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class GuiCounter
    {
        public GUIText headerText;
        public GUIText numberText;
        public GUIText numberTextShadow;
    }
    public GuiCounter swatCounter;
    public GuiCounter militiaCounter;

    void Start()
    {
        swatCounter.headerText.material.color = ColorHelper.blue;
        swatCounter.numberText.material.color = ColorHelper.blue;
        swatCounter.numberTextShadow.material.color = Color.black;

        militiaCounter.headerText.material.color = ColorHelper.green;
        militiaCounter.numberText.material.color = ColorHelper.green;
        militiaCounter.numberTextShadow.material.color = Color.black;


        EventManager global = EventManagerFactory.GetEventManager();
        global.AddListener<EventPlayerInfo>(AfterEventPlayerInfo, true);
        global.AddListener<EventDeath>(AfterEventDeath, true);
        global.AddListener<EventPlayerLeft>(AfterEventPlayerLeft, true);
        global.AddListener<LocalEventPlayerSpawned>(AfterLocalEventPlayerSpawned, true);

        EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(this.OnEventGameplayOption);

        if (!(GuiGameplayOptionsTab.showHud))
        {
            // Moved off screen when the HUD is hidden; x stays 0 here, while the option handler
            // uses 0.5.
            transform.position = new Vector3(0, -2.0f, 0);
        }
    }

    void OnEventGameplayOption(EventGameplayOption e)
    {
        if (e.key == "ShowHud")
        {
            // Option values are strings, compared against the text of true.
            if (e.value == true.ToString() )
            {
                // Positions are viewport fractions, so a y of -2 puts the panel below the visible
                // range and 0 brings it back.
                transform.position = new Vector3(0.5f, 0, 0);
            }
            else
            {
                transform.position = new Vector3(0.5f, -2.0f, 0);
            }
        }
    }

    void AfterEventPlayerLeft(EventPlayerLeft e)
    {
        RefreshCounter();
    }

    void AfterEventPlayerInfo(EventPlayerInfo e)
    {
        RefreshCounter();
    }

    void AfterEventDeath( EventDeath e )
    {
        RefreshCounter();
    }

    void AfterLocalEventPlayerSpawned(LocalEventPlayerSpawned e)
    {
        RefreshCounter();

    }

    /// <summary>
    /// Scans the full player list on each call, so one refresh walks it twice, once per team.
    /// </summary>
    int GetTeamAliveCount( int teamId )
    {
        int numAlive = 0;
        // Players with no team (-1) match neither 0 nor 1 and are never counted.
        foreach (var player in PhotonHelper.GetPlayers())
        {
            NetworkPlayer netP = player.Value;
            if (netP.teamId != teamId)
            {
                continue;
            }
            
            if (!netP.IsAlive)
            {
                continue ;
            }

            numAlive++;
        }
        return numAlive;
    }

    /// <summary>
    /// A team with no living players shows 0; the shadow always gets the same string so both texts
    /// stay in step.
    /// </summary>
    void RefreshCounter()
    {
        int swatAlive = GetTeamAliveCount((int)GameLogicTeam.Team.SWAT );
        int militiaAlive = GetTeamAliveCount((int)GameLogicTeam.Team.Militia);
        
        swatCounter.numberText.text = swatAlive.ToString();
        swatCounter.numberTextShadow.text = swatAlive.ToString();

        militiaCounter.numberText.text = militiaAlive.ToString();
        militiaCounter.numberTextShadow.text = militiaAlive.ToString();
    }
}
