// Stand-in for Unity's Collider and its kinds (Box, Mesh, Terrain): world bounds for the physics queries.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// World-space box the physics queries test against.
		public Bounds bounds { get { return WorldBounds(); } }

		// Mesh and terrain colliders: the unit box scaled and turned by the transform.
		internal virtual Bounds WorldBounds() { return LocalBox(Vector3.zero, Vector3.one); }

		// Box around the eight transformed corners of a local box.
		internal Bounds LocalBox(Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		// Box of a rotation-free shape: the offset centre moved by the transform, extents scaled.
		internal Bounds UprightBox(Vector3 center, Vector3 extents)
		{
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.TransformPoint(center), 2f * Vector3.Scale(extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
		}

		internal bool InHierarchyOf(Transform root)
		{
			for (Transform t = transform; t != null; t = t.parent) if (t == root) return true;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds() { return LocalBox(center, size); }
	}

	// Its mesh is held, not used: bounds stay the transformed unit box.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class TerrainCollider : Collider
	{
		public TerrainData terrainData;
	}
}
