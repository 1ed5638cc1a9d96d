/*
 * Custom PlayMaker actions that connect state machines to game services and to GUIText components.
 * Each follows the PlayMaker lifecycle: Reset restores inspector defaults, OnEnter runs when the
 * state starts, OnUpdate runs each frame until Finish is called, and OnExit runs when the state is
 * left. The achievement action subscribes to the local player's event manager on entry and
 * unsubscribes on exit, so it only reacts while its state is active. The GUIText getters and
 * setters share one pattern: resolve the target object, act only if it has a GUIText, and either
 * finish at once or repeat every frame when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace Custom.PlayMaker.Actions
{
	[HutongGames.PlayMaker.Tooltip("LocalEventAchievement")]
	[ActionCategory("BeGone Events")]
	public class PMLocalEventAchievement : FsmStateAction
	{
		public FsmInt cashValue;
		public FsmString messageValue;
		
		[RequiredField]
		public FsmEvent fsmSendEvent;

		public override void Reset()
		{
			cashValue = null;
			messageValue = null;
		}

		public override void OnEnter()
		{
			EventManagerFactory.GetLocalPlayerEventManager().AddListener<LocalEventAchievement>(OnLocalEventAchievement);		
		}
		
		public override void OnExit()
		{
			EventManagerFactory.GetLocalPlayerEventManager().RemoveListener<LocalEventAchievement>(OnLocalEventAchievement);		
		}		
		
		void OnLocalEventAchievement(LocalEventAchievement ea)
		{
			
			
			// Copies the achievement's cash and message into the FSM variables before sending the
			// event, so transitions triggered by fsmSendEvent can already read them.
			cashValue.Value = ea.cashValue;
			messageValue.Value = ea.message;
			Fsm.Event(fsmSendEvent);
			Finish();
		}
	}
	
	
	
	
	
	[ActionCategory("BeGone")]
	[HutongGames.PlayMaker.Tooltip("Get the current PlayerBrand")]
	public class GetIsLite : FsmStateAction
	{
		public FsmEvent isLite;
		public FsmEvent isNotLite;
		

		public override void Reset()
		{
			isLite = null;
			isNotLite = null;
		}

		public override void OnEnter()
		{
			// Chooses one of two events from BrandManager.IsLite; Finish follows so the action
			// completes in the same frame.
			if (BrandManager.IsLite())
				Fsm.Event(isLite);
			else
				Fsm.Event(isNotLite);
			
			
			Finish();
		}
	}
	
	[ActionCategory(ActionCategory.GUIElement)]
	[HutongGames.PlayMaker.Tooltip("Gets the Text used by the GUIText Component attached to a Game Object.")]
	public class GetGUIText : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(GUIText))]
		public FsmOwnerDefault gameObject;
		
		public FsmString text;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			text = string.Empty;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			DoGetGUIText();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoGetGUIText();
		}
		
		void DoGetGUIText()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			// Does nothing when the target is missing or has no GUIText, leaving text at its
			// previous value.
			if (go != null && go.guiText != null)
			{
				text.Value = go.guiText.text;
			}
		}
	}
	
	[ActionCategory(ActionCategory.GUIElement)]
	[HutongGames.PlayMaker.Tooltip("Gets the Text Offset used by the GUIText Component attached to a Game Object.")]
	public class GetGUITextOffset : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(GUIText))]
		public FsmOwnerDefault gameObject;
		
		public FsmFloat x;
		public FsmFloat y;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			x = null;
			y = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			DoGetGUITextOffset();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoGetGUITextOffset();
		}
		
		void DoGetGUITextOffset()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go != null && go.guiText != null)
			{
				var pos = go.guiText.pixelOffset;
				
				// x and y are optional outputs; either can be left unset, and only the assigned
				// ones receive the pixel offset.
				if (x != null)
				{
					x.Value = pos.x;
				}
				if (y != null)
				{
					y.Value = pos.y;
				}
			}
		}
	}
	
	[ActionCategory("WWW")]
	[HutongGames.PlayMaker.Tooltip("Browse to the specified URL in the currently active window regardless of frames.")]
	public class OpenUrl : FsmStateAction
	{
		[RequiredField]

		public FsmString url;
		
		public override void Reset()
		{
			url = null;
		}
		
		public override void OnEnter()
		{
			// A null variable or null value becomes an empty string, so the replacements below
			// never run on null.
			string target = (url != null && url.Value != null) ? url.Value : string.Empty;
			// Escapes backslashes first, then single quotes, carriage returns and newlines, so the
			// URL stays inside the single-quoted JavaScript string built below; escaping
			// backslashes later would double the ones just added.
			target = target.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
			// ExternalEval runs the script in the page hosting the web player, setting the
			// top-level window's location.
			Application.ExternalEval("top.location.href = '"+target+"'");
			Finish();
		}
	}
	
	[ActionCategory(ActionCategory.GUIElement)]
	[HutongGames.PlayMaker.Tooltip("Sets the Text Color used by the GUIText Component attached to a Game Object.")]
	public class SetGUITextColor : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(GUIText))]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		public FsmColor color;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			color = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			DoSetGUITextColor();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoSetGUITextColor();
		}
		
		void DoSetGUITextColor()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go != null && go.guiText != null)
			{
				// Writes color.Value on each call, so with everyFrame set the text follows a
				// changing FsmColor.
				go.guiText.material.color = color.Value;
			}
		}
	}
	
	[ActionCategory(ActionCategory.GUIElement)]
	[HutongGames.PlayMaker.Tooltip("Sets the Text Offset used by the GUIText Component attached to a Game Object.")]
	public class SetGUITextOffset : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(GUIText))]
		public FsmOwnerDefault gameObject;
		
		public FsmFloat x;
		public FsmFloat y;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			x = null;
			y = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			DoSetGUITextOffset();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoSetGUITextOffset();
		}
		
		void DoSetGUITextOffset()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go != null && go.guiText != null)
			{
				// Reads both x and y, so both variables must be assigned; the new offset replaces
				// the old one in pixels.
				go.guiText.pixelOffset = new Vector2(x.Value, y.Value);
			}
		}
	}
	
}
