/*
 * Profile panel. It shows the nickname, read-only with an avatar for registered players and as a
 * filtered text field otherwise. For the NPlay domain with clans enabled, it adds a clan picker
 * whose choice is saved under the SelectedClanId player pref and copied to Globals.MyClan. Start
 * builds the clan list and subscribes to EventPanels, which re-arms focus on the nickname field
 * whenever Profile is the target. Continue returns to the main menu only when the nickname is not
 * blank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuiProfile : MonoBehaviour
{
	private bool forceFocus = true;
	public GUISkin guiSkin;
	public AudioClip buttonClickAudio;

	public readonly GuiPanels.Panel panel = GuiPanels.Panel.Profile;

	Rect windowRect;

	bool isNicknameReadonly;
	PlayerModel localPlayerModel;
	/// <summary>
	/// The selected entry of clans; it is static, so all instances share it.
	/// </summary>
	static IComparable clan = null;

	List<IComparable> clans;

	/// <summary>
	/// Wraps ClanInfo for the picker list, ordered by id and shown by title; CompareTo throws
	/// InvalidCastException for anything that is not a ComparableClan.
	/// </summary>
	class ComparableClan : IComparable
	{
		public ClanInfo c;
		
		public ComparableClan(ClanInfo c)
		{
			this.c = c;
		}
		
		public int CompareTo(object other)
		{
			ComparableClan o = (ComparableClan)other;
			return c.id.CompareTo(o.c.id);
		}
		
		public override string ToString()
		{
			return c.title;
		}
	}
	
	void Start()
	{
		windowRect = new Rect(20, 20, 300, 560);
		
		EventManagerFactory.GetEventManager().AddListener<EventPanels>(OnEventPanels);
		
		localPlayerModel = PlayerModel.CreateLocalPlayer(transform);
		
		clans = new List<IComparable>();
		
		ClanInfo clan0 = new ClanInfo();
		clan0.id = -1;
		clan0.title = "- None -";

		// The "- None -" entry with id -1 always sits at index 0. It stays selected when no loaded
		// clan matches the saved id, and the saved id itself defaults to -1.
		clans.Add(new ComparableClan(clan0));
		clan = clans[0];
		int currentId = PlayerPrefs.GetInt("SelectedClanId", -1);

		foreach(ClanInfo c in Globals.loadedClanInfo)
		{
			clans.Add(new ComparableClan(c));
			// When several loaded clans share the saved id, the last one wins.
			if (c.id == currentId)
				clan = clans[clans.Count - 1];
		}
		
		Globals.MyClan = ((ComparableClan)clan).c;
	}

	void OnEventPanels(EventPanels e)
	{
		if (e.panel == panel)
		{
			forceFocus = true;
		}
	}

	void OnGUI()
	{
		if (!GuiPanels.isPanelVisible(panel))
		{
			return;
		}
		
		GUI.skin = guiSkin;
		
		GUILayout.BeginArea(GuiPanels.PanelRect(panel, windowRect));
		GUILayout.Space(70);
		
		UnityGUIHelper.ShadowLabel("Nickname");
		
		if (localPlayerModel.GetIsRegistered())
		{
			ShowReadOnlyNickname(localPlayerModel);
		}
		else
		{
			ShowEditableNickname(localPlayerModel);
		}
		
		if (BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.NPlay &&
			Globals.hasClans == true)
		{
			GUILayout.Space(20);
			
			UnityGUIHelper.ShadowLabel("Active Clan");
				
			// A count of 1 means only the None entry exists, so the player gets the join prompt
			// instead of a picker.
			if (clans != null && clans.Count > 1)
			{
				GUILayout.Space(10);
				GUILayout.BeginHorizontal();
				
				int oldId = ((ComparableClan)clan).c.id;
				UnityGUIHelper.MultiToggle(ref clan, clans);
				
				// Comparing ids before and after MultiToggle detects a new choice, so the pref and
				// Globals.MyClan are written only when the choice changes.
				if (oldId != ((ComparableClan)clan).c.id)
				{
					PlayerPrefs.SetInt("SelectedClanId", ((ComparableClan)clan).c.id);
					Globals.MyClan = ((ComparableClan)clan).c;	
				}
				GUILayout.EndHorizontal();
			}
			else
			{
				GUILayout.BeginHorizontal();
				GUILayout.Space(15);
				UnityGUIHelper.ShadowLabel("You aren't a member of any clans.\nWhy not join or create one?");
				GUILayout.EndHorizontal();
				
				
				GUILayout.BeginHorizontal(GUILayout.Width(150));
				GUILayout.Space(10);
				if (UnityGUIHelper.ShadowButton("Browse Clans", "button"))
				{
					Application.ExternalEval("top.location.href = 'http://www.games.example/clans'");
				}
				GUILayout.EndHorizontal();
			}
		}

		GUILayout.Space(40);
		
		// Continue Button
		if (UnityGUIHelper.ShadowButton("Continue to Main Menu", "button") && GuiPanels.isPanelActive(panel) &&
			localPlayerModel.GetNickname().Trim().Length > 0)
		{
			// Reaching here needs the Profile panel to be active and a nickname that is not all
			// spaces. An unregistered player's nickname is stored trimmed, so " Ann " becomes
			// "Ann".
			if (localPlayerModel.GetIsRegistered() == false)
			{
				localPlayerModel.SetNickname(localPlayerModel.GetNickname().Trim(), false);
			}
			
			GuiPanels.SetActivePanel(GuiPanels.Panel.MainMenu);
			AudioSource.PlayClipAtPoint(buttonClickAudio, Camera.main.transform.position);
		}
		
		GUILayout.EndArea();
	}
	
	void ShowReadOnlyNickname(PlayerModel playerModel)
	{
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();

		if (playerModel.GetAvatarTexture() != null)
		{
			UnityGUIHelper.ShadowTexture(playerModel.GetAvatarTexture());
		}
		
		GUILayout.Space(10);
		UnityGUIHelper.ShadowLabel(playerModel.GetNickname());

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	void ShowEditableNickname(PlayerModel playerModel)
	{
		// The name lets FocusControl below find this text field.
		GUI.SetNextControlName("NicknameTextField");

		// Each GUI pass runs the field's text through ValidateNickname before storing it, so typed
		// text is filtered before it reaches the model.
		playerModel.SetNickname(ValidateNickname(GUILayout.TextField(playerModel.GetNickname())), false);

		// Must use onGUI to set keyboard focus...

		if (forceFocus)
		{
			GUI.FocusControl("NicknameTextField");
			// Focus is taken once per arming of forceFocus, which starts true and is set again by
			// OnEventPanels.
			forceFocus = false;
		}
	}

	/// <summary>
	/// Cuts the name to 20 characters first and then removes every [ and ], so the result can be
	/// shorter than 20; "[Ann]" gives "Ann".
	/// </summary>
	static string ValidateNickname(string nickname)
	{
		if (nickname.Length > 20)
		{
			nickname = nickname.Substring(0, 20);
		}

		nickname = nickname.Replace("[", string.Empty);
		nickname = nickname.Replace("]", string.Empty);

		return nickname;
	}
}
