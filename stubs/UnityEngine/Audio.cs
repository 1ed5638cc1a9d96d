// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): records what was played and for how long; no sound.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length;

		public float length { get { return m_Length; } }

		// The one way to make a clip with a length (a blank clip has none).
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public float maxDistance = 500;
		AudioClip m_Current;
		float m_Start;
		internal AudioClip lastOneShot;

		// Playing until the clip's length has passed at its pitch, or for as long as it loops.
		public bool isPlaying
		{
			get
			{
				if (m_Current == null) return false;
				if (loop) return true;
				float rate = Mathf.Abs(pitch) > 0 ? Mathf.Abs(pitch) : 1;
				return Time.time < m_Start + m_Current.length / rate;
			}
		}

		public void Play()
		{
			m_Current = clip;
			m_Start = Time.time;
		}

		public void Stop() { m_Current = null; }

		// A one-shot does not change clip or isPlaying; the last one is kept as asked.
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }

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
	}
}
