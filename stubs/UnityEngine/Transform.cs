// Stand-in for Unity's Transform: hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		protected Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.TransformPoint(localPos) : localPos; }
			set { localPos = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentTransform != null ? parentTransform.rotation * localRot : localRot; }
			set { localRot = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScl) : localScl; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		void SetParent(Transform value, bool worldPositionStays)
		{
			if (value == parentTransform) return;
			for (Transform t = value; t != null; t = t.parentTransform)
				if (t == this) { Debug.LogError("Can't make '" + name + "' a child of itself or of its children."); return; }
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			GameObject.ChangeActivation(gameObject, delegate { AttachTo(value); });
			if (!worldPositionStays) return;
			position = p;
			rotation = r;
			Vector3 ps = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
			localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
		}

		internal void AttachTo(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An out-of-range index throws List's ArgumentOutOfRangeException here, where Unity throws
		/// a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentTransform != null ? parentTransform.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentTransform != null ? parentTransform.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(float x, float y, float z) { position += TransformDirection(new Vector3(x, y, z)); }

		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
