// Stand-in for Unity's GameObject: components, activation, tags, look-up and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool keepOnLoad;
		Transform trans;

		public string tag { get; set; }
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			trans = (Transform)Attach(typeof(Transform));
			Engine.objects.Add(this);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return trans; } }

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentTransform)
					if (!t.go.activeFlag) return false;
				return !destroyed;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			ChangeActivation(this, delegate { activeFlag = value; });
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeActivation(this, delegate { foreach (GameObject g in Subtree(this)) g.activeFlag = state; });
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject>();
			var stack = new Stack<Transform>();
			stack.Push(root.trans);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				list.Add(t.go);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		// Applies a change of active flags or parents under root and sends Awake/OnEnable/OnDisable to what changed.
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> tree = Subtree(root);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (now && !before[i]) g.Wake();
				else if (!now && before[i])
					foreach (Component c in g.components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b != null && b.enabledState && !b.destroyed) Engine.Send(b, "OnDisable");
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null) Engine.StopCoroutines(m, null);
					}
			}
		}

		internal void Wake()
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && activeInHierarchy) Engine.Wake(c);
		}

		internal Component Attach(Type type)
		{
			GameObject prev = Component.pending;
			Component.pending = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
			finally { Component.pending = prev; }
			c.go = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = Attach(componentType);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component { return (T[])Collect(typeof(T), false, false); }

		public Component GetComponentInChildren(Type type)
		{
			Array a = Collect(type, true, false);
			return a.Length > 0 ? (Component)a.GetValue(0) : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() where T : Component { return (T[])Collect(typeof(T), true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return (T[])Collect(typeof(T), true, includeInactive); }

		internal Array Collect(Type type, bool children, bool includeInactive)
		{
			var found = new List<Component>();
			foreach (GameObject g in children ? Subtree(this) : new List<GameObject> { this })
			{
				if (children && !includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return Engine.TypedArray(type, found);
		}


		public void SendMessage(string methodName) { Engine.Message(this, methodName, null, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { Engine.Message(this, methodName, value, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Message(this, methodName, value, options, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, null, options, 0); }
		public void BroadcastMessage(string methodName) { Engine.Message(this, methodName, null, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.Message(this, methodName, parameter, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Message(this, methodName, parameter, options, 1); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, null, options, 1); }

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.destroyed || g.name != first) continue;
				if (slash < 0) { if (g.activeInHierarchy) return g; continue; }
				if (g.trans.parentTransform != null) continue;
				Transform t = g.trans.Find(path.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}
}
