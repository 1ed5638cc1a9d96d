// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): records what was played and for how long; no sound.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object
	{
		float m_Length;
		int m_Samples, m_Channels = 1, m_Frequency = 44100;

		public float length { get { return m_Length; } }
		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
			c.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public float minDistance = 1;
		public float maxDistance = 500;
		public float panLevel = 1;
		public float dopplerLevel = 1;
		public float spread;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		bool m_Playing, m_Paused;
		float m_Start, m_PausedAt;
		AudioClip m_Current;

		// Playing until the clip's length has passed at its pitch, or for as long as it loops.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || m_Current == null) return false;
				if (loop) return true;
				float rate = Mathf.Abs(pitch) > 0 ? Mathf.Abs(pitch) : 1;
				return Time.time < m_Start + m_Current.length / rate;
			}
		}

		public float time
		{
			get { return m_Playing ? (m_Paused ? m_PausedAt : Time.time) - m_Start : 0; }
			set { m_Start = (m_Paused ? m_PausedAt : Time.time) - value; }
		}

		public void Play()
		{
			m_Current = clip;
			m_Playing = clip != null;
			m_Paused = false;
			m_Start = Time.time;
		}

		public void Play(ulong delay) { Play(); }

		public void Stop() { m_Playing = false; m_Paused = false; }

		public void Pause()
		{
			if (!m_Playing || m_Paused) return;
			m_Paused = true;
			m_PausedAt = Time.time;
		}

		// A one-shot does not change clip or isPlaying; the last one is kept as asked.
		internal AudioClip lastOneShot;
		internal float lastOneShotVolume;

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; lastOneShotVolume = volumeScale; }

		// As Unity does: a "One shot audio" object at the point plays the clip and is destroyed when it ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length);
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static float s_Volume = 1;
		public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
		public static bool pause;
	}
}
