// Stand-in for Unity's Mesh and MeshFilter: vertex data holders.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
