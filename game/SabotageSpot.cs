/*
 * Runs one bomb site in Sabotage mode for the local client: it shows a world-anchored prompt,
 * turns the local player's Use key into start and stop usage events, and mirrors the bomb state
 * announced by EventBomb. Each spot takes an ID from a shared static counter at Start, and that ID
 * picks its letter, filters incoming bomb events and travels with outgoing ones. isBombPlanted
 * tracks this spot, while SabotageMode reports the match-wide state. A spawned SabotageSpotUsage
 * object does the timed arming.
 */
using UnityEngine;
using System.Collections;

public class SabotageSpot : MonoBehaviour
{
	public GUISkin guiSkin;
	private GUIStyle toolTipLabelStyle;

	public Transform toolTipLocation;
	public Transform sabotageSpotUsageLocation;
	public Transform sabotageSpotUsagePrefab;
	public Transform explosionPrefab;
	public byte uniqueSabotageSpotID;
	protected bool isBombPlanted = false;
	protected bool dInRangeOfSabotageSpot = false;
	protected bool dLocalPlayerIsUsing;

	protected readonly string ACTIVATE_BOMB = "Activate [SabotageSpot]";
	protected readonly string DEFEND_BOMB = "Defend [SabotageSpot] ([TimeLeft])";
	protected readonly string DEFEND_BOMB_UNACTIVATED = "Defend [SabotageSpot]";
	protected readonly string DISARM_BOMB = "Deactivate [SabotageSpot] ([TimeLeft])";
	protected readonly string HOLD_KEY_TO_ACTIVATE = "Hold [Key] to activate";
	protected readonly string HOLD_KEY_TO_DEACTIVATE = "Hold [Key] to deactivate";
	protected readonly string[] SABOTAGE_SPOTS = { "A", "B", "C", "D", "E" };

	private static byte lastSabotageSpotID = 0;

	/// <summary>
	/// The counter is raised before it is returned, so the first spot after a reset gets 1, which
	/// maps to letter A; ResetUniqueBombSpotID puts it back to 0.
	/// </summary>
	private static byte GetUniqueSabotageSpot()
	{
		SabotageSpot.lastSabotageSpotID += 1;
		return SabotageSpot.lastSabotageSpotID;
	}

	public static void ResetUniqueBombSpotID()
	{
		SabotageSpot.lastSabotageSpotID = 0;
	}

	private void Start()
	{
		// Every mesh collider under the parent is switched off, and solid box colliders under it
		// move to layer 0; trigger boxes keep their layer.
		MeshCollider[] meshColliders = this.transform.parent.gameObject.GetComponentsInChildren<MeshCollider>();
		foreach ( MeshCollider col in meshColliders )
		{
			col.enabled = false;
		}

		BoxCollider[] boxColliders = this.transform.parent.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach ( BoxCollider col in boxColliders )
		{
			if ( !col.isTrigger )
			{
				col.gameObject.layer = 0;
			}
		}

		if ( GameModeManager.GetGameMode() != GameModeManager.GameMode.Sabotage )
		{
			Destroy( gameObject );

		}

		//Register events
		EventManager eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventBomb>( OnEventBomb );
		eventManager.AddListener<EventRoundStart>( OnEventRoundStart );
		eventManager.AddListener<EventRoundOver>( OnEventRoundOver );
		eventManager.AddListener<LocalEventSabotageUsage>( OnLocalEventSabotageUsage );

		// Death and player-left events are taken from the event manager keyed by the local
		// player's ID.
		EventManager playerEventManager = EventManagerFactory.GetEventManager( PhotonHelper.LocalPlayerId );
		playerEventManager.AddListener<EventDeath>( OnEventDeath );
		playerEventManager.AddListener<EventPlayerLeft>( OnEventPlayerLeft );

		this.uniqueSabotageSpotID = SabotageSpot.GetUniqueSabotageSpot();

		this.toolTipLabelStyle = new GUIStyle( guiSkin.FindStyle( "label" ) );
	}

	private void OnGUI()
	{
		//Skip this component when it's PrepareGamePhase
		if ( PhotonHelper.LocalPlayer == null )
		{
			return;
		}

		if ( PhotonHelper.LocalPlayer.teamId == -1 )
		{
			return;
		}

		GUI.skin = guiSkin;

		if ( Camera.main == null )
		{
			return;
		}

		Vector3 toolTipPosition = Camera.main.WorldToScreenPoint( this.toolTipLocation.position );

		// Don't show if we are behind the camera
		if ( Vector3.Dot( Camera.main.transform.forward, (this.transform.position - Camera.main.transform.position) ) < 0.0f )
		{
			return;
		}

		string text = string.Empty;
		GUI.color = Color.white;

		// Three cases: the bomb is planted at this spot, no bomb is planted anywhere, or a bomb is
		// planted elsewhere, where text stays empty. Full opacity marks that the local player can
		// act now; half opacity shows the prompt as information only.
		if ( isBombPlanted && SabotageMode.GetSabotageSpotID() == this.uniqueSabotageSpotID )
		{
			GUI.color = new Color( 1f, 0f, 0f, 0.5f );

			if ( PhotonHelper.LocalPlayer.teamId == (int)GameLogicTeam.Team.SWAT )
			{
				if ( this.CanUseBomb() )
				{
					GUI.color = new Color( 1f, 0f, 0f, 1f );

					text = FormatText( this.HOLD_KEY_TO_DEACTIVATE );
				}
				else
				{
					text = FormatText( this.DISARM_BOMB );
				}
			}
			else
			{
				text = FormatText( this.DEFEND_BOMB );
			}
		}
		else if ( !SabotageMode.GetIsBombPlanted() )
		{
			GUI.color = new Color( 1f, 1f, 1f, 0.5f );

			if ( PhotonHelper.LocalPlayer.teamId == (int)GameLogicTeam.Team.SWAT )
			{
				text = FormatText( this.DEFEND_BOMB_UNACTIVATED );
			}
			else
			{
				if ( this.CanUseBomb() )
				{
					GUI.color = new Color( 1f, 1f, 1f, 1f );

					text = FormatText( this.HOLD_KEY_TO_ACTIVATE );
				}
				else
				{
					text = FormatText( this.ACTIVATE_BOMB );
				}
			}
		}

		this.toolTipLabelStyle.alignment = TextAnchor.UpperCenter;
		// WorldToScreenPoint counts y from the bottom and GUI from the top, hence Screen.height
		// minus y; the 200 by 30 box is centred on the point.
		UnityGUIHelper.ShadowLabel( new Rect( toolTipPosition.x - 100, Screen.height - toolTipPosition.y - 15, 200, 30 ), text, toolTipLabelStyle );
		GUI.color = Color.white;
	}

	/// <summary>
	/// With the Use key named F and ID 2, Hold [Key] to activate becomes Hold 'F' to activate, and
	/// Defend [SabotageSpot] ([TimeLeft]) gets B and the countdown from BaseRoundMode.GetTimer.
	/// </summary>
	private string FormatText( string text )
	{
		text = text.Replace( "[Key]", "'" + CustomInput.GetKeyForAction( CustomInput.Action.Use ) + "'" );
		text = text.Replace( "[SabotageSpot]", this.SABOTAGE_SPOTS[this.uniqueSabotageSpotID - 1] );
		return text.Replace( "[TimeLeft]", UnityHelper.FormatCountdown( BaseRoundMode.GetTimer() ) );
	}

	private void OnTriggerEnter( Collider coll )
	{
		if ( coll.transform != PhotonHelper.LocalPlayer.physicalPlayer )
		{
			return;
		}

		this.dInRangeOfSabotageSpot = true;
	}

	private void OnTriggerExit( Collider coll )
	{
		if ( coll.transform != PhotonHelper.LocalPlayer.physicalPlayer )
		{
			return;
		}

		this.dInRangeOfSabotageSpot = false;

		// Leaving the trigger mid-use cancels it here, because a later Use key release would no
		// longer pass CanUseBomb in Update.
		if ( this.dLocalPlayerIsUsing )
		{
			this.StopUsage();
		}
	}

	private void OnEventRoundStart( EventRoundStart e )
	{
		this.isBombPlanted = false;
		this.dInRangeOfSabotageSpot = false;
	}

	private void OnEventRoundOver( EventRoundOver e )
	{
		this.isBombPlanted = false;
		this.dInRangeOfSabotageSpot = false;
	}

	private void OnEventDeath( EventDeath e )
	{
		this.dInRangeOfSabotageSpot = false;

		if ( this.dLocalPlayerIsUsing )
		{
			this.StopUsage();
		}
	}

	/// <summary>
	/// The usage event carries no spot ID, so every spot records that the local player is using
	/// some spot; SabotageSpotUsage raises it on start and clears it on removal.
	/// </summary>
	private void OnLocalEventSabotageUsage( LocalEventSabotageUsage e )
	{
		// Set flag
		this.dLocalPlayerIsUsing = e.isActivate;
	}

	private void OnEventPlayerLeft( EventPlayerLeft e )
	{
		this.dInRangeOfSabotageSpot = false;

		if ( this.dLocalPlayerIsUsing )
		{
			this.StopUsage();
		}
	}

	protected bool CanUseBomb()
	{
		// Militia may arm while in range and no bomb is planted anywhere; SWAT may disarm while in
		// range of the spot holding the planted bomb; either only while the round is InProgress.
		bool state = PhotonHelper.LocalPlayer.teamId == (int)GameLogicTeam.Team.Militia && this.dInRangeOfSabotageSpot && !SabotageMode.GetIsBombPlanted();
		state = state || ( PhotonHelper.LocalPlayer.teamId == (int)GameLogicTeam.Team.SWAT && this.dInRangeOfSabotageSpot && this.isBombPlanted && SabotageMode.GetSabotageSpotID() == this.uniqueSabotageSpotID );
		state = state && BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress;

		return state;
	}

	protected void OnEventBomb( EventBomb e )
	{
		if ( e.sabotageSpotID != this.uniqueSabotageSpotID )
		{
			return;
		}

		if ( e.eventType == SabotageMode.BombEventType.StartUsage )
		{
			// StartUsage is handled before the master filter, so every client spawns a usage
			// object for any player's attempt at this spot.
			Transform newSabotageSpotUsage = Instantiate( this.sabotageSpotUsagePrefab, this.sabotageSpotUsageLocation.position, Quaternion.identity ) as Transform;
			SabotageSpotUsage sabotageSpotUsage = newSabotageSpotUsage.GetComponent<SabotageSpotUsage>();
			sabotageSpotUsage.playerId = e.playerId;
			sabotageSpotUsage.sabotageSpotID = this.uniqueSabotageSpotID;
			return;
		}

		//Keep events of the master client only
		if ( e.playerId != PhotonHelper.GetMasterPlayer().playerId )
		{
			return;
		}

		// Only the master player's events reach here, so bomb state follows its reports alone;
		// Sync can set the flag but never clears it.
		if ( e.eventType == SabotageMode.BombEventType.Activate )
		{
			this.isBombPlanted = true;
			// Start the planted bomb sound
			this.StartCoroutine(this.PlayBombPlantedCoroutine());
		}

		if ( e.eventType == SabotageMode.BombEventType.Deactivate )
		{
			this.isBombPlanted = false;
		}

		if ( e.eventType == SabotageMode.BombEventType.Explode )
		{
			this.isBombPlanted = false;

			Transform explosion = (Transform)Instantiate( this.explosionPrefab, this.toolTipLocation.position, Quaternion.identity );
		}

		// To check if the bomb is planted or not if a player joins in
		if ( e.eventType == SabotageMode.BombEventType.Sync && e.isBombPlanted )
		{
			this.isBombPlanted = true;
		}
	}

	private void Update()
	{
		if ( PhotonHelper.LocalPlayer == null )
		{
			return;
		}

		if ( !PhotonHelper.LocalPlayer.IsAlive )
		{
			this.dInRangeOfSabotageSpot = false;
			return;
		}

		if ( this.CanUseBomb() )
		{
			// Both keys are read only while CanUseBomb holds; trigger exit, death and leaving send
			// the stop when it no longer does.
			if ( CustomInput.GetKeyDown( CustomInput.Action.Use ) )
			{
				this.StartUsage();
			}
			else if ( CustomInput.GetKeyUp( CustomInput.Action.Use ) )
			{
				this.StopUsage();
			}
		}
	}

	private void StartUsage()
	{
		new EventBomb( PhotonHelper.LocalPlayerId, SabotageMode.BombEventType.StartUsage, SabotageMode.GetIsBombPlanted(), this.uniqueSabotageSpotID, BaseRoundMode.GetTimer() );
	}

	private void StopUsage()
	{
		new EventBomb( PhotonHelper.LocalPlayerId, SabotageMode.BombEventType.StopUsage, SabotageMode.GetIsBombPlanted(), this.uniqueSabotageSpotID, BaseRoundMode.GetTimer() );
	}

	private IEnumerator PlayBombPlantedCoroutine()
	{
		Debug.Log("Playing audio sound");
		bool restart = true;
        // restart forces one play and one second wait even if SabotageMode does not yet report the
        // bomb; after that the sound repeats each second until it reports none.
        while(SabotageMode.GetIsBombPlanted() || restart)
        {
            this.audio.Play();
			yield return new WaitForSeconds(1);
			restart = false;
        }
		Debug.Log("Stopped playing audio sound");
	}
}
