// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer, ParticleRenderer): state holders.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];
		int m_Owner;

		// Materials are this renderer's own copies only if it made them (a clone starts out sharing them).
		bool m_Own { get { return m_Owner == GetHashCode(); } set { m_Owner = value ? GetHashCode() : 0; } }

		// Reading material gives this renderer its own copy of the shared one, as Unity does.
		public Material material
		{
			get
			{
				Material[] m = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
				if (m[0] == null) m[0] = new Material((Shader)null);
				else if (!m_Own) m[0] = new Material(m[0]);
				else return m[0];
				m_Materials = m;
				m_Own = true;
				return m[0];
			}
			set { m_Materials = new Material[] { value }; m_Own = true; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Own = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];
		internal Color startColor = Color.white, endColor = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) return;
			Vector3[] p = (Vector3[])m_Positions.Clone();
			p[index] = position;
			m_Positions = p;
		}

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public sealed class TrailRenderer : Renderer { }

	public sealed class ParticleRenderer : Renderer { }
}
