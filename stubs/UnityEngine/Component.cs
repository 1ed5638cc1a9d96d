// Stand-in for Unity's Component: the part of a GameObject, with the look-up, message and shortcut members.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject pending;
		internal bool awakened;
		internal GameObject go;

		public Component() { go = pending; pending = null; }

		public GameObject gameObject { get { Check(); return go; } }
		public Transform transform { get { Check(); return go != null ? go.transform : null; } }

		void Check()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		/// <summary>
		/// tag, GetComponents, the GetComponentsInChildren and GetComponentInChildren calls and the
		/// message methods go through go and skip Check, so on a destroyed component they still
		/// reach its object; Unity throws MissingReferenceException there.
		/// </summary>
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (value == enabledState) return;
				enabledState = value;
				if (awakened && !destroyed && gameObject != null && gameObject.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
