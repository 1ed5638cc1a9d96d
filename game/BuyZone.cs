/*
 * Decides each frame whether the local player may use the weapon shop for this zone's team, and
 * draws the matching hint. Update clears dCanUseBuyWindow, leaves it false for players of other
 * teams, and otherwise recomputes it in UpdateCanUseBuyWindow, publishes it to
 * GuiShop.inActiveBuyZone and handles the keys that open and close the shop. OnGUI reads the same
 * flag, so nothing is drawn for other teams. The buying window of buyZoneBufferTime restarts at
 * Start and at every round start.
 */
using UnityEngine;

public class BuyZone : MonoBehaviour
{
	public GUISkin guiSkin;
	public GameLogicTeam.Team team;
	private GUIStyle buyTextStyle;
	private float dTStartPlanning;
	private bool dCanUseBuyWindow;
	private bool showHintLeftSide = true;
	private bool showIfNotInBuyzone = true;
	private readonly float buyZoneBufferTime = 30.0f;

	private void Start()
	{
		this.buyTextStyle = new GUIStyle( guiSkin.label );
		this.buyTextStyle.alignment = TextAnchor.UpperCenter;
	
		EventManagerFactory.GetEventManager().AddListener<EventRoundStart>( OnEventRoundStart );

		this.dTStartPlanning = Time.time;
	}

	private void OnEventRoundStart( EventRoundStart e )
	{
		this.dTStartPlanning = Time.time;
	}

	private void OnGUI()
	{
		if ( !dCanUseBuyWindow )
		{
			return;
		}

		GUI.skin = guiSkin;

		// A Tab typed while the shop is open closes it; OnGUI sees the typed character through the
		// current GUI event.
		if ( Event.current.character == '\t' && GuiShop.IsVisible() )
		{
			GuiShop.ToggleVisible();
		}

		if ( !dCanUseBuyWindow )
		{
			return;
		}

		if ( GuiShop.IsVisible() )
		{
			// Planning began at 100 s, so at 112 s timeLeft is 18 s; the countdown is left out
			// during RoundStart, when the window does not expire.
			float timeLeft = buyZoneBufferTime - ( Time.time - dTStartPlanning );
			string timeText = UnityHelper.FormatCountdown( timeLeft );
		
			string message = "You Are In A Buy Zone\nYou Can Change Weapons";
			if ( BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.RoundStart )
			{
				message += " For " + timeText + " More Seconds";
			}

			message += "\nYou Can Upgrade Weapons Anytime Anywhere";

			UnityGUIHelper.ShadowLabel( new Rect( (float)( Screen.width / 2 - 200 ), (float)( Screen.height / 2 + 195 ), 400.0f, 60.0f ), message, buyTextStyle );
		}
		else
		{
			if ( PhotonHelper.LocalPlayer.IsAlive )
			{
				if( showHintLeftSide )
				{
					float timeLeft = buyZoneBufferTime - ( Time.time - dTStartPlanning );
					string timeText = UnityHelper.FormatCountdown( timeLeft );

					string message = "Press '" + CustomInput.GetKeyForAction( CustomInput.Action.Buy ) + "' to Buy Weapons";

					if ( BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.RoundStart )
					{
						message += " (" + timeText + ")";
					}

					UnityGUIHelper.ShadowLabel( new Rect( Screen.width / 2 - 150, Screen.height / 2  + 195, 300, 30 ), message, buyTextStyle );
				}
			}
			else if ( showIfNotInBuyzone )
			{
				UnityGUIHelper.ShadowLabel( new Rect( Screen.width / 2 - 200, Screen.height - 30, 400, 30 ), "Press '" + CustomInput.GetKeyForAction( CustomInput.Action.Buy ) + "' to Buy Weapons for the Next Round", buyTextStyle );
			}
		}
	}

	private void Update()
	{
		this.dCanUseBuyWindow = false;

		if ( PhotonHelper.LocalPlayer == null )
		{
			return;
		}

		if ( PhotonHelper.LocalPlayer.teamId != (int)team )
		{
			return;
		}

		this.UpdateCanUseBuyWindow();
		GuiShop.inActiveBuyZone = dCanUseBuyWindow;

		if ( CustomInput.GetKeyDown( CustomInput.Action.Buy ) )
		{
			GuiShop.ToggleVisible();
		}

		if ( Input.GetKey(KeyCode.Escape) && GuiShop.IsVisible() )
		{
			GuiShop.ToggleVisible();
		}
	}

	private void UpdateCanUseBuyWindow()
	{
		if ( PhotonHelper.LocalPlayer == null )
		{
			dCanUseBuyWindow = false;
			return;
		}

		if ( PhotonHelper.LocalPlayer.teamId != (int)team )
		{
			dCanUseBuyWindow = false;
			return;
		}

		if ( GuiChat.IsTyping() )
		{
			dCanUseBuyWindow = false;
			return;
		}

		if ( GuiPauseWindow.IsVisible() )
		{
			dCanUseBuyWindow = false;
			return;
		}

		if ( BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.MatchOver )
		{
			dCanUseBuyWindow = false;
			return;
		}

		// Checks run in order and the first failing one leaves the flag false; a dead player who
		// passes the chat, pause and match-over checks may always buy.
		if ( PhotonHelper.LocalPlayer.IsAlive )
		{
			// An alive player loses access once the buffer has passed, e.g. at 131 s after a start
			// at 100 s, unless the round is still in RoundStart.
			if ( ( dTStartPlanning + buyZoneBufferTime < Time.time ) && ( BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.RoundStart ) )
			{
				dCanUseBuyWindow = false;
				return;
			}

			if ( PhotonHelper.LocalPlayer.physicalPlayer == null )
			{
				dCanUseBuyWindow = false;
				return;
			}

			// Position is tested against the axis-aligned bounds of this object's collider, not
			// its exact shape, and the test is skipped during RoundStart so buying then works
			// anywhere.
			if ( !collider.bounds.Contains( PhotonHelper.LocalPlayer.physicalPlayer.position ) && ( BaseRoundMode.GetRoundState() != BaseRoundMode.RoundState.RoundStart ) )
			{
				dCanUseBuyWindow = false;
				return;
			}

			dCanUseBuyWindow = true;
			return;
		}

		dCanUseBuyWindow = true;
	}
}
