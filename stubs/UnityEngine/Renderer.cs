// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer, ParticleRenderer): state holders.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public int lightmapIndex = -1;
		Material[] m_Materials = new Material[0];
		int m_Owner;

		// Materials are this renderer's own copies only if it made them (a clone starts out sharing them).
		bool m_Own { get { return m_Owner == GetHashCode(); } set { m_Owner = value ? GetHashCode() : 0; } }

		// Reading material gives this renderer its own copy of the shared one, as Unity does.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0 || m_Materials[0] == null)
				{
					Material[] m = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
					m[0] = new Material((Shader)null);
					m_Materials = m;
					m_Own = true;
				}
				else if (!m_Own)
				{
					Material[] m = (Material[])m_Materials.Clone();
					m[0] = new Material(m[0]);
					m_Materials = m;
					m_Own = true;
				}
				return m_Materials[0];
			}
			set { m_Materials = new Material[] { value }; m_Own = true; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; m_Own = false; }
		}

		public Material[] materials
		{
			get
			{
				if (!m_Own)
				{
					Material[] m = new Material[m_Materials.Length];
					for (int i = 0; i < m.Length; i++) m[i] = m_Materials[i] != null ? new Material(m_Materials[i]) : null;
					m_Materials = m;
					m_Own = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Own = true; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Own = false; }
		}

		// A unit box around the transform, scaled by it.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public sealed class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		Vector3[] m_Positions = new Vector3[2];
		internal float startWidth = 1, endWidth = 1;
		internal Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count)
		{
			Vector3[] p = new Vector3[Mathf.Max(0, count)];
			for (int i = 0; i < p.Length && i < m_Positions.Length; i++) p[i] = m_Positions[i];
			m_Positions = p;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) return;
			Vector3[] p = (Vector3[])m_Positions.Clone();
			p[index] = position;
			m_Positions = p;
		}

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5;
		public float startWidth = 1;
		public float endWidth = 1;
		public bool autodestruct;
	}

	public enum ParticleRenderMode { Billboard = 0, Stretch = 3, SortedBillboard = 2, HorizontalBillboard = 4, VerticalBillboard = 5 }

	public sealed class ParticleRenderer : Renderer
	{
		public ParticleRenderMode particleRenderMode;
		public float lengthScale = 2;
		public float velocityScale;
		public float cameraVelocityScale;
		public float maxParticleSize = 0.25f;
		public int uvAnimationXTile = 1;
		public int uvAnimationYTile = 1;
		public float uvAnimationCycles = 1;
	}
}
