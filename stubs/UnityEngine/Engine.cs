// Stand-in for the Unity player loop: frames, messages, coroutines, Invoke, destruction and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static Dictionary<string, Action> Levels { get { return levels; } }
		// What the page was asked to run: ExternalEval scripts and ExternalCall calls as "name(args)".
		public static readonly List<string> External = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();

		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal float time;
			internal readonly float repeat;
			internal Invocation(MonoBehaviour owner, string method, float delay, float repeat)
			{
				this.owner = owner; this.method = method; time = Time.time + delay; this.repeat = repeat;
			}
		}

		public static void Step(float dt = 1f / 60f)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();
			foreach (MonoBehaviour m in Live()) if (Alive(m)) EnsureStarted(m);
			while (Time.nextFixed <= Time.frameTime)
			{
				Time.BeginFixed();
				Call("FixedUpdate");
				Physics.StepTriggers();
				foreach (Coroutine c in coroutines.ToArray())
					if (c.waitFixed && !c.done) { c.waitFixed = false; Advance(c); }
				Time.EndFixed();
			}
			Call("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.time) continue;
				if (inv.repeat < 0f) invokes.Remove(inv);
				else inv.time += inv.repeat;
				CallNamed(inv.owner, inv.method, null);
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			Call("LateUpdate");
			RenderImages();
			BeginGui();
			// OnGUI is called once per step here, while Unity calls it several times a frame, once
			// for each GUI event such as layout and repaint.
			Call("OnGUI");
			EndGui();
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			LoadLevels();
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60f - 0.001f);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parentTransform == null) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loads.Clear();
			External.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Screen.Reset();
			ResetGui();
		}

		// Each enabled camera hands its frame to the image effects on its object (OnRenderImage); the last one draws to the screen (null).
		static void RenderImages()
		{
			foreach (MonoBehaviour m in Live())
			{
				Camera cam = m.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !m.started || !Alive(m)) continue;
				MethodInfo mi = m.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (mi == null) continue;
				// Every image effect on an enabled camera's object gets a new RenderTexture as
				// source and null as destination. The effects are not chained as in Unity, where
				// each one receives the camera's image or the previous effect's output.
				try { mi.Invoke(m, new object[] { new RenderTexture(), null }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components)
					{
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null && m.enabledState && !m.destroyed) list.Add(m);
					}
			return list;
		}

		static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabledState && m.awakened && m.go.activeInHierarchy; }

		static void EnsureStarted(MonoBehaviour m)
		{
			if (m.started) return;
			m.started = true;
			Send(m, "Start");
		}

		// Scripts added during a frame start at the beginning of the next one (so one destroyed in its first frame never starts).
		static void Call(string message)
		{
			foreach (MonoBehaviour m in Live())
				if (m.started && Alive(m)) Send(m, message);
		}

		// ---- messages ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length > 1) continue;
					// an override or a hidden method of a base class is reached through the derived one
					if (list.Exists(o => o.GetParameters().Length == ps.Length && (ps.Length == 0 || o.GetParameters()[0].ParameterType == ps[0].ParameterType))) continue;
					list.Add(mi);
				}
			return byName[name] = list.ToArray();
		}

		// The method a message with this argument reaches: a one-parameter method taking the argument, else one without parameters, else one whose parameter it converts to.
		static MethodInfo Pick(Type type, string name, object arg, bool withArg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo mi in Methods(type, name))
			{
				if (mi.GetParameters().Length == 0) { if (none == null) none = mi; continue; }
				if (arg != null && mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return mi;
				if (one == null) one = mi;
			}
			return none ?? (withArg ? one : null);
		}

		static object Invoke(Component target, MethodInfo mi, object arg, bool runCoroutine)
		{
			object[] args = null;
			ParameterInfo[] ps = mi.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + mi.Name + " of class " + target.GetType().Name + ": wrong argument type " + arg.GetType().Name); return null; }
				}
				args = new object[] { arg };
			}
			object result;
			try { result = mi.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			MonoBehaviour m = target as MonoBehaviour;
			if (runCoroutine && m != null && result is IEnumerator) StartCoroutine(m, (IEnumerator)result, mi.Name);
			return result;
		}

		internal static void Send(Component target, string message)
		{
			MethodInfo mi = Pick(target.GetType(), message, null, false);
			if (mi != null) Invoke(target, mi, null, true);
		}

		internal static void Send(Component target, string message, object arg)
		{
			MethodInfo mi = Pick(target.GetType(), message, arg, true);
			if (mi != null) Invoke(target, mi, arg, true);
		}

		internal static object CallNamed(MonoBehaviour target, string method, object arg)
		{
			MethodInfo mi = Pick(target.GetType(), method, arg, true);
			if (mi == null) { Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called."); return null; }
			return Invoke(target, mi, arg, false);
		}

		// direction: 0 the object, 1 it and its children, -1 it and its parents.
		internal static void Message(GameObject go, string message, object arg, SendMessageOptions options, int direction)
		{
			var targets = new List<GameObject>();
			if (direction > 0) targets = GameObject.Subtree(go);
			else if (direction < 0) for (Transform t = go.transform; t != null; t = t.parentTransform) targets.Add(t.go);
			else targets.Add(go);
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed || !(c is MonoBehaviour)) continue;
					MethodInfo mi = Pick(c.GetType(), message, arg, true);
					if (mi == null) continue;
					received = true;
					Invoke(c, mi, arg, true);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + message + " has no receiver!");
		}

		internal static void Wake(Component c)
		{
			if (!c.awakened) { c.awakened = true; Send(c, "Awake"); }
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledState && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner; c.routine = routine; c.methodName = name;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object key)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && (key == null || (key is string ? c.methodName == (string)key : c.routine == key)))
					c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			// Only destruction ends a coroutine here, so one whose object has been made inactive
			// keeps being resumed. Unity stops an object's coroutines when it is deactivated.
			if (c.owner.destroyed) { c.done = true; return false; }
			if (c.waitFixed || Time.frameCount < c.readyFrame) return false;
			object w = c.wait;
			if (w is WaitForSeconds) return Time.time >= c.readyTime;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				Coroutine w = c.waiter;
				if (w != null && !w.done && w.wait == c && w.readyFrame <= Time.frameCount) Advance(w);
				return;
			}
			object y = c.routine.Current;
			c.readyFrame = Time.frameCount + 1;
			c.waitFixed = y is WaitForFixedUpdate;
			if (y is WaitForSeconds) c.readyTime = Time.time + ((WaitForSeconds)y).seconds;
			if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
			Coroutine child = y as Coroutine;
			if (child != null && !child.done) child.waiter = c;
			c.wait = y;
		}

		// ---- objects ----
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				List<GameObject> tree = GameObject.Subtree(go);
				foreach (GameObject g in tree)
					if (g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
						{
							Behaviour b = c as Behaviour;
							if (b != null && b.enabledState && b.awakened && !b.destroyed) Send(b, "OnDisable");
						}
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awakened && !c.destroyed) Send(c, "OnDestroy");
				Transform parent = go.transform.parentTransform;
				if (parent != null) parent.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
				}
				objects.RemoveAll(g => g.destroyed);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				Behaviour b = comp as Behaviour;
				if (b != null && b.enabledState && b.awakened && comp.go.activeInHierarchy) Send(b, "OnDisable");
				if (comp.awakened) Send(comp, "OnDestroy");
				comp.go.components.Remove(comp);
				Forget(comp);
			}
			else o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null) return;
			StopCoroutines(m, null);
			invokes.RemoveAll(i => i.owner == (object)m);
		}

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			var found = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return (Object[])TypedArray(type, typeof(Object), found);
		}

		internal static Array TypedArray(Type type, List<Component> items) { return TypedArray(type, typeof(Component), items); }

		static Array TypedArray<T>(Type type, Type baseType, List<T> items)
		{
			Array a = Array.CreateInstance(baseType.IsAssignableFrom(type) ? type : baseType, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
			return a;
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
				if (found != null) break;
			}
			if (found == null) throw new ArgumentException("Can't add component because class '" + name + "' doesn't exist!");
			return typesByName[name] = found;
		}

		// ---- levels ----
		static void LoadLevels()
		{
			while (loads.Count > 0)
			{
				KeyValuePair<string, bool> load = loads[0];
				loads.RemoveAt(0);
				Action build;
				if (!levels.TryGetValue(load.Key, out build))
				{
					Debug.LogError("Level '" + load.Key + "' (-1) couldn't be loaded because it has not been added to the build settings.");
					continue;
				}
				if (!load.Value)
					foreach (GameObject g in objects.ToArray())
						if (!g.destroyed && g.transform.parentTransform == null && !g.keepOnLoad) DestroyNow(g);
				build();
				if (load.Value) continue;
				// The level number sent with OnLevelWasLoaded is the name's position among the
				// keys of Levels, while Unity passes the level's index in the build settings.
				int index = levels.Keys.ToList().IndexOf(load.Key);
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour && !c.destroyed) Send(c, "OnLevelWasLoaded", index);
			}
		}

	}
}
