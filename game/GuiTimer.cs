/*
 * Runs the round timer HUD. Each frame it sets the header and number labels from BaseRoundMode's
 * state and timer, and it plays a buzzer once a second while under 10 seconds remain. OnGUI draws
 * centered winner banners. Round start, round status and player-left events control the ticking
 * sound.
 */
using UnityEngine;

public class GuiTimer : MonoBehaviour {
	public GUISkin guiSkin;
	public GUIText timerHeaderText;
	public GUIText timerNumberText;
	public GUIText timerNumberTextShadow;
	public AudioClip buzzerAudio;
	public AudioSource tickingAudioSource;

	/// <summary>
	/// Seconds since the last buzzer. It is set to 1 at round start, so the first frame under 10
	/// seconds buzzes at once.
	/// </summary>
	private float lastBuzzerTime;

	void Start() {
		var eventManager = EventManagerFactory.GetEventManager();
		eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
		eventManager.AddListener<EventRoundStatus>(OnEventRoundStatus);
		eventManager.AddListener<EventPlayerLeft>(OnEventPlayerLeft);

		timerNumberTextShadow.material.color = Color.black;
	}

	void OnEventRoundStatus(EventRoundStatus e) {
		if (e.roundState == BaseRoundMode.RoundState.InProgress) {
			// The buzzer plays only if ticking was playing. Because it then stops, later
			// InProgress statuses stay silent until the next round start.
			if (tickingAudioSource.isPlaying) {
				tickingAudioSource.Stop();
				AudioSource.PlayClipAtPoint(buzzerAudio, Vector3.zero, 0.25f);
			}
		}
	}
	
	void OnEventRoundStart(EventRoundStart e) {
		tickingAudioSource.Play();
		lastBuzzerTime = 1;
	}
	
	void OnEventPlayerLeft(EventPlayerLeft e) {
		// Ticking stops once no players remain.
		if (PhotonHelper.GetPlayers().Count == 0) {
			tickingAudioSource.Stop();
		}
	}
	
	void OnGUI() {
		if (!GuiGameplayOptionsTab.GetShowHud()) {
			return;
		}

		GUI.skin = guiSkin;
		if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundOver) {
			// Indexed by the winning team. Entries 0 and 1 are the two teams, and entry 2 is the
			// draw text drawn in white.
			Color[] teamColors = new Color[] { new Color(0.42745098f, 0.654902f, 0.79607844f, 1f), new Color(0.57254905f, 0.7411765f, 0.5372549f, 1f), Color.white };
			string[] teamNames = new string[] { "The SWAT team has won", "The Militia team has won", "The round is a draw" };
			var labelStyle = new GUIStyle(GUI.skin.label);
			labelStyle.alignment = TextAnchor.UpperCenter;
			GUI.color = teamColors[BaseRoundMode.GetLastWinningTeam()];
			// A 300x30 label centered horizontally, with its top 150 pixels above the screen
			// center.
			UnityGUIHelper.ShadowLabel(new Rect((Screen.width / 2) - 150, (Screen.height / 2) - 150, 300, 30), teamNames[BaseRoundMode.GetLastWinningTeam()], labelStyle);
			GUI.color = Color.white;
		} else if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.MatchOver) {
			Color[] teamColors = new Color[] { new Color(0.42745098f, 0.654902f, 0.79607844f, 1f), new Color(0.57254905f, 0.7411765f, 0.5372549f, 1f), Color.white };
			string[] teamNames = new string[] { "The SWAT team has won the match", "The Militia team has won the match", "The match is a draw" };
			var labelStyle = new GUIStyle(GUI.skin.label);
			labelStyle.alignment = TextAnchor.UpperCenter;
			GUI.color = teamColors[BaseRoundMode.GetMatchWinningTeam()];
			// The match banner sits near the top, at y 35.
			UnityGUIHelper.ShadowLabel(new Rect((Screen.width / 2) - 150, 35, 300, 30), teamNames[BaseRoundMode.GetMatchWinningTeam()], labelStyle);
			GUI.color = Color.white;
		}
	}

	void Update() {
		if (BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress && BaseRoundMode.GetTimer() < 10) {
			lastBuzzerTime += Time.deltaTime;
			if (lastBuzzerTime >= 1) {
				// Subtracting 1 instead of zeroing keeps the leftover time, so 1.02 leaves 0.02
				// and buzzes stay a second apart regardless of frame timing.
				lastBuzzerTime -= 1;
				AudioSource.PlayClipAtPoint(buzzerAudio, Vector3.zero, 0.25f);
			}
		}
		UpdateTimerProgressBar();
	}

	private void UpdateTimerProgressBar() {
		string header = string.Empty;
		string number = string.Empty;

		switch (BaseRoundMode.GetRoundState()) {
			case BaseRoundMode.RoundState.InProgress:
				header = "Time Left";
				number = UnityHelper.FormatCountdown(BaseRoundMode.GetTimer()); 
			break;
			case BaseRoundMode.RoundState.RoundOver:
				header = "Restarting";
				number = "-- : --";
				break;
			case BaseRoundMode.RoundState.Waiting:
				header = "Waiting";
				number = "-- : --";
				break;
			case BaseRoundMode.RoundState.MatchOver:
				header = "Match Over";
				// Match over shows "0:00", while round over and waiting show dashes.
				number = "0:00";
			break;
			case BaseRoundMode.RoundState.RoundStart:
				header = "Buy phase";
				number = UnityHelper.FormatCountdown(BaseRoundMode.GetTimer()); 
				break;
		}
		
		timerHeaderText.text = header;
		timerNumberText.text = number;
		timerNumberTextShadow.text = number;
	}
}
