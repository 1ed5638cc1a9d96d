/*
 * Draws team-coloured names above other players. Start destroys the local player's own display.
 * OnGUI projects this object's position to the screen and draws the nickname with clan tag. It
 * skips players without a team and points behind the camera, and while the local player is alive
 * it also skips enemies. The player-names option only applies while the local player is alive.
 */
using UnityEngine;

public class NameDisplay : MonoBehaviour
{
	public GUISkin guiSkin;
	
	private GUIStyle textStyle;
	
	protected int playerId = -1;

	protected void SetPlayerId(int playerId)
	{
		this.playerId = playerId;
	}

    /// <summary>
    /// Calls OnGUI once, discarding any exception.
    /// </summary>
    public void Init()
    {
        try
        {
            OnGUI();
        }
        catch
        {
        }
    }

	void Start()
	{
		if(playerId == PhotonHelper.LocalPlayer.playerId)
		{
			Object.Destroy(gameObject);
		}

		textStyle = new GUIStyle(guiSkin.FindStyle("label"));
		textStyle.alignment = TextAnchor.UpperCenter;
	}
	
	void OnGUI()
	{
		if (GuiGameplayOptionsTab.showPlayerNames != "Enabled" && PhotonHelper.LocalPlayer.IsAlive) return;

		GUI.skin = guiSkin;
		
		NetworkPlayer player = PhotonHelper.GetPlayer(playerId);
		
		// Players without a team have no colour below.
		if(player == null || player.teamId == -1)
		{
			return;
		}

		if(Camera.main == null)
		{
			return;
		}
		
		if (PhotonHelper.LocalPlayer.teamId != player.teamId && PhotonHelper.LocalPlayer.IsAlive)
		{
			return;
		}

		Vector3 coord = Camera.main.WorldToScreenPoint(transform.position);
		
		// WorldToScreenPoint also projects points behind the camera, so a negative dot product
		// with the camera's forward vector rejects them.
		if (Vector3.Dot(Camera.main.transform.forward, transform.position - Camera.main.transform.position) < 0)
		{
			return;
		}
		
		Color[] clanColors = new Color[2];
		clanColors [0] = new Color (109f / 255f, 167f / 255f, 203f / 255f);
		clanColors [1] = new Color (167f / 255f, 203f / 255f, 109f / 255f);

		// teamId indexes a two-entry palette, so only teams 0 and 1 can be drawn.
		GUI.color = clanColors[player.teamId];
		// Flips y for GUI's top-left origin and centres the 200-by-30 box horizontally on the
		// point.
		Rect rect = new Rect(coord.x - 100, Screen.height - coord.y - 15, 200, 30);
		UnityGUIHelper.ShadowLabel(rect, player.GetPlayerModel().GetNicknameWithClanTag(), textStyle);
		GUI.color = Color.white;
	}
}
