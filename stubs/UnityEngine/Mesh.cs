// Stand-in for Unity's Mesh and MeshFilter: vertex data holders with plain normal and bounds calculation.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public Vector3[] vertices { get { return m_Vertices; } set { m_Vertices = value ?? new Vector3[0]; } }
		public int vertexCount { get { return m_Vertices.Length; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			normals = new Vector3[0];
			tangents = new Vector4[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
			bounds = new Bounds();
		}

		internal Mesh Copy()
		{
			return new Mesh
			{
				name = name, m_Vertices = (Vector3[])m_Vertices.Clone(), normals = (Vector3[])normals.Clone(), tangents = (Vector4[])tangents.Clone(),
				uv = (Vector2[])uv.Clone(), uv2 = (Vector2[])uv2.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds
			};
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		int m_Owner;

		bool m_Own { get { return m_Owner == GetHashCode(); } set { m_Owner = value ? GetHashCode() : 0; } }

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Own = false; } }

		// Reading mesh gives this filter its own copy of the shared one, as Unity does.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = new Mesh();
				else if (!m_Own) m_Mesh = m_Mesh.Copy();
				m_Own = true;
				return m_Mesh;
			}
			set { m_Mesh = value; m_Own = true; }
		}
	}
}
