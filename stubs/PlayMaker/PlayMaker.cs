// Stand-in for PlayMaker 1 (HutongGames.PlayMaker): the action base, a minimal Fsm that runs one action, records the events it sends and leaves the state on them, variables and attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; set; }
		public bool Finished { get; private set; }

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }

		public void Finish()
		{
			Finished = true;
		}

		internal void Enter(Fsm fsm)
		{
			Fsm = fsm;
			Finished = false;
			OnEnter();
		}
	}

	// Runs one action as the active state: Start enters it, Update (once a frame, from
	// PlayMakerFSM) updates it until it finishes, Stop exits it. A sent event is recorded and is the
	// state's transition: the action exits.
	public class Fsm
	{
		public GameObject GameObject { get; set; }
		public FsmStateAction ActiveAction { get; private set; }
		public readonly List<FsmEvent> SentEvents = new List<FsmEvent>();

		public Fsm(GameObject gameObject)
		{
			GameObject = gameObject;
		}

		public void Start(FsmStateAction action)
		{
			Stop();
			ActiveAction = action;
			action.Enter(this);
		}

		public void Update()
		{
			if (ActiveAction != null && !ActiveAction.Finished) ActiveAction.OnUpdate();
		}

		public void Stop()
		{
			if (ActiveAction == null) return;
			FsmStateAction a = ActiveAction;
			ActiveAction = null;
			a.OnExit();
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent == null) return;
			SentEvents.Add(fsmEvent);
			Stop();
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
			return ownerDefault.GameObject == null ? null : ownerDefault.GameObject.Value;
		}
	}

	public class FsmEvent
	{
		public string Name { get; private set; }

		public FsmEvent(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject;
	}

	public class FsmFloat { public float Value; }
	public class FsmInt { public int Value; }
	public class FsmColor { public Color Value; }
	public class FsmGameObject { public GameObject Value; }

	public class FsmString
	{
		public string Value;

		public static implicit operator FsmString(string value)
		{
			return new FsmString { Value = value };
		}
	}

	public enum ActionCategory { GUIElement }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type0) { }
	}
}

// The component that hosts an Fsm on a GameObject and updates it every frame.
public class PlayMakerFSM : MonoBehaviour
{
	HutongGames.PlayMaker.Fsm fsm;

	public HutongGames.PlayMaker.Fsm Fsm
	{
		get
		{
			if (fsm == null) fsm = new HutongGames.PlayMaker.Fsm(gameObject);
			return fsm;
		}
	}

	void Update()
	{
		if (fsm != null) fsm.Update();
	}

	void OnDisable()
	{
		if (fsm != null) fsm.Stop();
	}
}
