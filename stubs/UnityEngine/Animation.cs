// Stand-in for Unity's legacy Animation (Animation, AnimationState, AnimationClip, WrapMode): records which clips play, their weights and times; nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public sealed class AnimationClip : Object
	{
		internal float m_Length;

		public float length { get { return m_Length; } }
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public float weight;
		public WrapMode wrapMode;
		internal List<Transform> mixing = new List<Transform>();
		internal int owner;
		bool m_Enabled;
		float m_Speed = 1, m_Time, m_At;

		internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode, int owner) { this.name = name; this.clip = clip; this.wrapMode = wrapMode; this.owner = owner; }

		internal AnimationState CopyFor(int newOwner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = newOwner;
			s.mixing = new List<Transform>(mixing);
			return s;
		}

		public static implicit operator bool(AnimationState s) { return (object)s != null; }

		public float length { get { return clip != null ? clip.length : 0; } }

		// Time runs while enabled; a state that does not loop stops at its end (or its start, played backwards).
		void Sync()
		{
			float now = Time.time;
			if (m_Enabled)
			{
				m_Time += (now - m_At) * m_Speed;
				if ((wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) && (m_Time >= length || m_Time < 0)) { m_Enabled = false; m_Time = 0; }
			}
			m_At = now;
		}

		public bool enabled { get { Sync(); return m_Enabled; } set { Sync(); m_Enabled = value; } }
		public float speed { get { return m_Speed; } set { Sync(); m_Speed = value; } }
		public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0 ? m_Speed * length : m_Speed; } set { speed = length > 0 ? value / length : value; } }

		/// <summary>
		/// The recursive flag is ignored and the list is only recorded; no pose is masked, unlike
		/// Unity.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive) { if (!mixing.Contains(mix)) mixing.Add(mix); }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		WrapMode m_WrapMode;
		List<AnimationState> m_States = new List<AnimationState>();
		List<string> m_Queued = new List<string>();

		// A clone starts with copies of the states, not the original's.
		void Own()
		{
			if (m_States.Count == 0 || m_States[0].owner == GetHashCode()) return;
			List<AnimationState> own = new List<AnimationState>();
			foreach (AnimationState s in m_States) own.Add(s.CopyFor(GetHashCode()));
			m_States = own;
		}

		List<AnimationState> States()
		{
			Own();
			if (clip != null && Find(clip.name) == null) AddClip(clip, clip.name);
			RunQueue();
			return m_States;
		}

		// Queued clips start in turn once nothing else plays.
		void RunQueue()
		{
			while (m_Queued.Count > 0)
			{
				foreach (AnimationState s in m_States)
					if (s.enabled) return;
				AnimationState next = Find(m_Queued[0]);
				m_Queued.RemoveAt(0);
				if (next != null) { next.time = 0; next.enabled = true; next.weight = 1; }
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States)
				if (s.name == name) return s;
			return null;
		}

		// A clip that was never added has no state (null), as in Unity.
		public AnimationState this[string name] { get { States(); return Find(name); } }

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in States()) s.wrapMode = value; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States())
					if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			Own();
			List<AnimationState> states = new List<AnimationState>(m_States);
			states.Remove(Find(newName));
			states.Add(new AnimationState(newName, clip, m_WrapMode, GetHashCode()));
			m_States = states;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		// Stops the other states of its layer; a state already playing is not rewound.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in m_States)
				if (o != s && o.layer == s.layer && o.enabled) { o.enabled = false; o.time = 0; o.weight = 0; }
			if (!s.enabled) s.time = 0;
			s.enabled = true;
			s.weight = 1;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// No fade happens: fadeLength is ignored and the clip starts at once, while Unity blends
		/// over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		/// <summary>
		/// Unity queues a duplicate state and returns that copy; this stub queues the name and
		/// returns the named state itself, or null if it was never added.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation) { m_Queued.Add(animation); return this[animation]; }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation); }

		/// <summary>
		/// The weight jumps to targetWeight at once; Unity fades it over fadeLength.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			s.enabled = true;
			s.weight = targetWeight;
		}

		public void Stop() { m_Queued.Clear(); foreach (AnimationState s in States()) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }
	}
}
