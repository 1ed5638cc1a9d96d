using UnityEngine;

/// <summary>
/// Builds a flat circle segment (a fan from the centre) from 0 to endAngle degrees into this
/// object's MeshFilter; the mesh is rebuilt whenever endAngle changes.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class BuildCircleMesh : MonoBehaviour
{
	public float radius = 0.5f;
	public int segments = 36;
	public float endAngle = 360f;

	private float builtAngle = -1f;

	void Update()
	{
		if (endAngle != builtAngle)
		{
			Build();
		}
	}

	void Build()
	{
		builtAngle = endAngle;
		MeshFilter filter = GetComponent<MeshFilter>();
		Mesh mesh = filter.sharedMesh;
		if (mesh == null)
		{
			mesh = new Mesh();
			mesh.name = "Circle Mesh";
			filter.sharedMesh = mesh;
		}
		else
		{
			mesh.Clear();
		}

		// One segment per 360/segments degrees of the arc, at least one while the arc is open.
		float arc = Mathf.Clamp(endAngle, 0f, 360f);
		int count = (int)System.Math.Ceiling(segments * arc / 360f);
		Vector3[] vertices = new Vector3[count + 2];
		Vector2[] uv = new Vector2[vertices.Length];
		int[] triangles = new int[count * 3];
		vertices[0] = Vector3.zero;
		uv[0] = new Vector2(0.5f, 0.5f);
		for (int i = 0; i <= count; i++)
		{
			double angle = System.Math.PI / 180.0 * (count == 0 ? 0f : arc * i / count);
			float sin = (float)System.Math.Sin(angle);
			float cos = (float)System.Math.Cos(angle);
			vertices[i + 1] = new Vector3(sin * radius, cos * radius, 0f);
			uv[i + 1] = new Vector2(0.5f + sin * 0.5f, 0.5f + cos * 0.5f);
			if (i < count)
			{
				triangles[i * 3] = 0;
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i + 2;
			}
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
	}
}
