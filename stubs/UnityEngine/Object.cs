// Stand-in for Unity's UnityEngine.Object: identity, name, destruction, cloning and look-up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public HideFlags hideFlags { get; set; }

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objName = value; }
		}

		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { Object o = other as Object; return o == this; }
		public override string ToString() { return (destroyed ? "null" : name) + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null) go = c.gameObject;
			if (go != null) go.transform.root.go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			Component comp = original as Component;
			GameObject srcGo = original as GameObject;
			if (comp != null) srcGo = comp.gameObject;
			if (srcGo == null)
			{
				// Fields are copied shallowly, so reference-typed fields stay shared with the
				// original, unlike Unity, which makes an independent copy of the asset.
				Object copy = (Object)original.MemberwiseClone();
				copy.CloneIdentity(original.name + "(Clone)");
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcGo, null, map);
			foreach (var pair in map)
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			}
			Transform st = srcGo.transform, rt = root.transform;
			rt.localPosition = placed ? position : st.position;
			rt.localRotation = placed ? rotation : st.rotation;
			rt.localScale = st.localScale;
			root.name = srcGo.name + "(Clone)";
			GameObject.ChangeActivation(root, delegate { root.activeFlag = srcGo.activeFlag; });
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeFlag = parent == null ? false : src.activeFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.AttachTo(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				map[c] = go.Attach(c.GetType());
			}
			foreach (Transform child in src.transform.children.ToArray())
				CloneTree(child.go, go.transform, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] CopiedFields(Type t)
		{
			FieldInfo[] result;
			if (copiedFields.TryGetValue(t, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type k = t; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
			{
				bool engine = k.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					// A plain class is serialized only when marked [Serializable]: a clone gets its own from the initializer.
					Type ft = f.FieldType;
					// Any generic class passes this check, so a public Dictionary field is copied
					// by reference and shared with the clone. Unity serializes no Dictionary and
					// leaves the clone with its initializer's value.
					if (!engine && ft.IsClass && ft != typeof(string) && !ft.IsArray && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft) && !ft.IsDefined(typeof(SerializableAttribute), false)) continue;
					// Unity copies what it serializes: public fields and [SerializeField]; engine components copy all their state.
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			result = list.ToArray();
			copiedFields[t] = result;
			return result;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map));
			Behaviour b = src as Behaviour;
			if (b != null) ((Behaviour)dst).enabledState = b.enabledState;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Remap(e, map));
				return list;
			}
			return v;
		}

		internal void CloneIdentity(string newName)
		{
			id = ++lastId;
			objName = newName;
			destroyed = false;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type, false); }
	}
}
