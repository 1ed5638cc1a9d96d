/*
 * Turns the local player's key presses into EventPlayerAction instances each frame, through a
 * state machine of running, sprinting, aiming and binoculars. Start keeps the component only for
 * the local player, subscribes to weapon and sabotage events, fills both state dictionaries and
 * then starts StateLoop. Each frame StateLoop caches whether input is allowed, handles movement
 * keys, then calls the current state's handler. States change only through ChangeState, which
 * closes the old state's action before opening the new one. The event handlers set the sabotage,
 * weapon switch and state fields that the per-frame handlers read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// This class handles per-frame player input management
public class PlayerInput : MonoBehaviour
{
	/// <summary>
	/// Used only to ask CanJump before a jump action is sent.
	/// </summary>
	public NormalCharacterMotor normalCharacterMotor;

	//handles our player state and transition
	public enum PlayerState
	{
		Running,
		Sprinting,
		Accuracy,
		Binoculars
	}
	/// <summary>
	/// Starts in Running and is reassigned only inside ChangeState.
	/// </summary>
	private PlayerState currentState = PlayerState.Running;
	private delegate void StateMethod();
	/// <summary>
	/// Both dictionaries are filled in Start and need an entry for every PlayerState, or the
	/// lookups in StateLoop and ChangeState throw KeyNotFoundException.
	/// </summary>
	private Dictionary<PlayerState,StateMethod> stateToMethodDict;
	private Dictionary<PlayerState,EventPlayerAction.ActionTypes> stateToActionDict;

	/// <summary>
	/// Kept between frames so toggle-mode crouching can flip it on each press.
	/// </summary>
	protected bool m_isCrouching = false;
	protected bool m_isSabotageBeingUsed = false;
	protected bool m_isWeaponSwitching = false;
	/// <summary>
	/// Cached once per frame at the top of StateLoop, so every gated key check in that frame sees
	/// the same answer.
	/// </summary>
	private bool shouldProcessInput = false;

	// photon node id of the player we're controlling
	protected int m_playerId = -1;
	
	// use this for getting the player state for menu transition
	public PlayerState GetPlayerState()
	{
		return currentState;
	}

	/// <summary>
	/// Must run before Start: left at -1, the id won't match the local player unless LocalPlayerId
	/// is itself -1, and the component destroys itself.
	/// </summary>
	protected void SetPlayerId(int playerId) 
	{
		m_playerId = playerId;
	}

	void Start()
	{
		//destroy if not control by us
		if(m_playerId != PhotonHelper.LocalPlayerId) 
		{
			// Removes only this component, and the return skips the listeners and the loop, so
			// remote players' copies never read input.
			Destroy(this);
			return;
		}
		
		//add listeners
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventWeaponReload>(OnLocalEventWeaponReload);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventWeaponSwitch>(OnLocalEventWeaponSwitch);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventSabotageUsage>(OnLocalEventSabotageUsage);
		EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventWeaponSwitchStatus>(OnLocalEventWeaponSwitchStatus);
		
		//build dict
		stateToMethodDict = new Dictionary<PlayerState, StateMethod>();
		// Method map: PlayerState to the handler StateLoop calls each frame. Action map below:
		// PlayerState to the action ChangeState reports.
		stateToMethodDict.Add(PlayerState.Running, RunningState);
		stateToMethodDict.Add(PlayerState.Sprinting, SprintingState);
		stateToMethodDict.Add(PlayerState.Accuracy, AccuracyState);		
		stateToMethodDict.Add(PlayerState.Binoculars, BinocularsState);
		
		stateToActionDict = new Dictionary<PlayerState, EventPlayerAction.ActionTypes>();
		stateToActionDict.Add(PlayerState.Running, EventPlayerAction.ActionTypes.Running);
		stateToActionDict.Add(PlayerState.Sprinting, EventPlayerAction.ActionTypes.Sprinting);
		stateToActionDict.Add(PlayerState.Accuracy, EventPlayerAction.ActionTypes.Accuracy);
		stateToActionDict.Add(PlayerState.Binoculars, EventPlayerAction.ActionTypes.Binoculars);
		
		// Started last because StateLoop indexes stateToMethodDict on its first pass.
		StartCoroutine(StateLoop());
	}
	
	void OnLocalEventWeaponReload(LocalEventWeaponReload e)
	{
		// Leaving through ChangeState sends Accuracy false and Running true, so aiming ends on a
		// reload.
		if(currentState == PlayerState.Accuracy) ChangeState(PlayerState.Running);
	}

	void OnLocalEventSabotageUsage(LocalEventSabotageUsage e)
	{
		// While true, a Fire1 press in Running or Accuracy no longer starts shooting.
		m_isSabotageBeingUsed = e.isActivate;
		
		//stop firing when the sabotage starts being used
		if(e.isActivate) new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Shooting, false);
	}

	void OnLocalEventWeaponSwitch(LocalEventWeaponSwitch e)
	{
		if(currentState == PlayerState.Accuracy) ChangeState(PlayerState.Running);
	}
	
	void OnLocalEventWeaponSwitchStatus(LocalEventWeaponSwitchStatus e)
	{
		// Start sets and End clears the flag; any other status leaves it unchanged. RunningState
		// reads it to refuse aiming mid-switch.
		if(e.status == LocalEventWeaponSwitchStatus.WeaponSwitchStatus.Start) m_isWeaponSwitching = true;
		if(e.status == LocalEventWeaponSwitchStatus.WeaponSwitchStatus.End) m_isWeaponSwitching = false;
	}
	
	IEnumerator StateLoop()
	{
		// Stops once the component is disabled, and re-enabling does not restart it, since only
		// Start starts the coroutine.
		while(enabled)
		{
			// A state change made by a handler takes effect next frame, when the new state's
			// handler runs.
			shouldProcessInput = ShouldProcessInput();
			
			ProcessMovementInput();
			stateToMethodDict[currentState]();
			
			yield return 0;
		}
	}
	
	void RunningState()
	{
		// Presses are gated but releases use raw CustomInput.GetKeyUp, so letting go of Fire1
		// while a menu is open still stops shooting.
		if(PlayerGetKeyDown(CustomInput.Action.Fire1) && !m_isSabotageBeingUsed)
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Shooting, true);
		}

		if(CustomInput.GetKeyUp(CustomInput.Action.Fire1))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Shooting, false);
		}

		// Else-if chain: at most one of reload, aim, binoculars or sprint per frame, in that
		// priority. Aiming also needs a current weapon that is not reloading, no switch in
		// progress and a non-melee weapon.
		if(PlayerGetKeyDown(CustomInput.Action.Reload))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Reloading, true);
		}
		else if(PlayerGetKeyDown(CustomInput.Action.Fire2) 
			&& !PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon().isReloading 
			&& !m_isWeaponSwitching 
			&& PhotonHelper.LocalPlayer.GetWeaponManager().GetCurrentWeapon().weaponType != WeaponModel.WeaponType.Melee)
		{
			ChangeState(PlayerState.Accuracy);
		}
		else if(PlayerGetKeyDown(CustomInput.Action.Binoculars) && !PlayerGetKey(CustomInput.Action.Fire1))
		{
			// Binoculars and sprint are refused while Fire1 is held.
			ChangeState(PlayerState.Binoculars);
		}
		else if(PlayerGetKeyDown(CustomInput.Action.Sprint) && !PlayerGetKey(CustomInput.Action.Fire1))
		{
			ChangeState(PlayerState.Sprinting);
		}
	}

	void SprintingState()
	{
		// Sprinting reads no fire keys and ends only on an ungated Sprint release.
		if(CustomInput.GetKeyUp(CustomInput.Action.Sprint)) ChangeState(PlayerState.Running);
	}

	void AccuracyState()
	{
		if(PlayerGetKeyDown(CustomInput.Action.Fire1) && !m_isSabotageBeingUsed)
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Shooting, true);
		}

		if(CustomInput.GetKeyUp(CustomInput.Action.Fire1))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Shooting, false);
		}

		// check for accuracy toggle if needed
		if(PlayerGetKeyDown(CustomInput.Action.Fire2) && GuiGameplayOptionsTab.accuracyToggle)
		{
			// Toggle mode leaves Accuracy on a second Fire2 press. Example: with accuracyToggle
			// false, holding Fire2 in Running enters Accuracy, and releasing it returns to
			// Running.
			ChangeState(PlayerState.Running);
		}
		
		if(CustomInput.GetKeyUp(CustomInput.Action.Fire2) && !GuiGameplayOptionsTab.accuracyToggle)
		{
			ChangeState(PlayerState.Running);
		}
		
		// Can follow a change made above in the same frame, e.g. Fire2 release then a Sprint press
		// gives Accuracy to Running to Sprinting, each step sending its own pair of events.
		if(PlayerGetKeyDown(CustomInput.Action.Sprint) && !PlayerGetKey(CustomInput.Action.Fire1))
		{
			ChangeState(PlayerState.Sprinting);
		}
		else if(PlayerGetKeyDown(CustomInput.Action.Reload))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Reloading, true);
		}
		else if(PlayerGetKeyDown(CustomInput.Action.Binoculars) && !PlayerGetKey(CustomInput.Action.Fire1))
		{
			ChangeState(PlayerState.Binoculars);
		}
	}

	void BinocularsState()
	{
		// Fire2 here enters Accuracy without the reload, switch and melee checks that RunningState
		// makes.
		if(PlayerGetKeyDown(CustomInput.Action.Binoculars))
		{
			ChangeState(PlayerState.Running);
		}
		else if(PlayerGetKeyDown(CustomInput.Action.Fire2))
		{
			ChangeState(PlayerState.Accuracy);
		}
	}
	
	void ProcessMovementInput()
	{
		//check for our player motions
		if(PlayerGetKeyDown(CustomInput.Action.Jump) && normalCharacterMotor.CanJump())
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Jump, true);
		}

		// Gated, so clicking inside the pause window, chat or shop doesn't relock the cursor.
		if (PlayerGetKeyDown(CustomInput.Action.Fire1) && !Screen.lockCursor)
		{
			Screen.lockCursor = true;
		}

		// Ungated crouch: toggle mode flips on each press; hold mode sets true on press and false
		// on release. Example: toggle on, two presses give true then false.
		if(CustomInput.GetKeyDown(CustomInput.Action.Crouch))
		{
			if (GuiGameplayOptionsTab.crouchToggle)
			{
				m_isCrouching = !m_isCrouching;
			}
			else
			{
				m_isCrouching = true;
			}
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Crouching, m_isCrouching);
		}
		if (CustomInput.GetKeyUp(CustomInput.Action.Crouch) && !GuiGameplayOptionsTab.crouchToggle)
		{
			m_isCrouching = false;
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Crouching, m_isCrouching);
		}

		// Each direction sends true on a gated press and false on an ungated release, so a key
		// released while input is blocked still stops that motion.
		if(PlayerGetKeyDown(CustomInput.Action.MoveForward))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveForward, true);
		}
		
		if(CustomInput.GetKeyUp(CustomInput.Action.MoveForward))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveForward, false);
		}
		
		if(PlayerGetKeyDown(CustomInput.Action.MoveBackward))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveBackward, true);
		}
		
		if(CustomInput.GetKeyUp(CustomInput.Action.MoveBackward))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveBackward, false);
		}

		if(PlayerGetKeyDown(CustomInput.Action.MoveLeft))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveLeft, true);
		}
		
		if(CustomInput.GetKeyUp(CustomInput.Action.MoveLeft))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveLeft, false);
		}
		
		if(PlayerGetKeyDown(CustomInput.Action.MoveRight))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveRight, true);
		}
		
		if(CustomInput.GetKeyUp(CustomInput.Action.MoveRight))
		{
			new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.MoveRight, false);
		}
		
		// Weapon slot keys only work in these round states. ShouldProcessInput also blocks
		// RoundStart, so in effect only InProgress and Waiting get here.
		if(BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.InProgress || 
			BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.Waiting ||
			BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundStart)
		{
			// Slot keys send only a true action; no release is reported.
			if(PlayerGetKeyDown(CustomInput.Action.Slot_1))
			{
				new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Slot_1, true);
			}
			
			if(PlayerGetKeyDown(CustomInput.Action.Slot_2))
			{
				new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Slot_2, true);
			}
			
			if(PlayerGetKeyDown(CustomInput.Action.Slot_3))
			{
				new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Slot_3, true);
			}

			if(PlayerGetKeyDown(CustomInput.Action.Slot_4))
			{
				new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Slot_4, true);
			}

			if(PlayerGetKeyDown(CustomInput.Action.Slot_5))
			{
				new EventPlayerAction(PhotonHelper.LocalPlayerId, EventPlayerAction.ActionTypes.Slot_5, true);
			}
		}
	}
	
	// wrappers for getting key down, we don't want player input at some point, e.g. pause window
	bool PlayerGetKeyDown(CustomInput.Action cKey)
	{
		if(shouldProcessInput)
		{
			// Also needs the key not released in the same frame, so a press and release within one
			// frame counts as no press.
			return CustomInput.GetKeyDown(cKey) && !CustomInput.GetKeyUp(cKey);
		}

		return false;
	}

	/// <summary>
	/// Same gate, using Unity's Input with a key name instead of a CustomInput action.
	/// </summary>
	bool PlayerGetKeyDown(string keyCode)
	{
		if(shouldProcessInput)
			return Input.GetKeyDown(keyCode);

		return false;
	}

	/// <summary>
	/// Returns false while input is blocked, so Fire1 then counts as not held and won't block
	/// binoculars or sprint.
	/// </summary>
	bool PlayerGetKey(CustomInput.Action cKey)
	{
		if(shouldProcessInput)
			return CustomInput.GetKey(cKey);
		
		return false;
	}

	void ChangeState(PlayerState state)
	{
		// Example: Running to Accuracy sends Running false, then Accuracy true. Changing to the
		// current state sends false then true for the same action.
		new EventPlayerAction(PhotonHelper.LocalPlayerId, stateToActionDict[currentState], false);
		
		currentState = state;
		
		new EventPlayerAction(PhotonHelper.LocalPlayerId, stateToActionDict[currentState], true);
	}

	bool ShouldProcessInput()
	{
		// Input is blocked while the pause window is shown, chat is being typed into, the shop is
		// shown, or the round is in RoundStart.
		return !GuiPauseWindow.IsVisible ()
			&& !GuiChat.IsTyping ()
			&& !GuiShop.IsVisible ()
			&& !(BaseRoundMode.GetRoundState() == BaseRoundMode.RoundState.RoundStart);
	}
}
