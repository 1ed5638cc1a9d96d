/*
 * Keeps a closed loop of nodes stored as offsets from the object's position, draws that loop as
 * editor gizmos, and builds a wall mesh along it for the MeshCollider. GetNodeWorldPosition and
 * SetNodeWorldPosition convert between the stored offsets and world space. AddNode and DeleteNode
 * edit the loop, but the mesh changes only when GenerateWalls is called again, which needs a
 * MeshFilter and a MeshCollider on the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvisibleWallsScript : MonoBehaviour
{
  public bool EditMode;
  public bool wallsFaceOut;

  public List<Vector3> Nodes = new List<Vector3>();
  public float wallHeight = 100F;

  void Awake()
  {
    // Seeds a default triangle only when no nodes were stored, so saved nodes are kept.
    if (Nodes.Count == 0)
    {
      Nodes.Add(new Vector3(0f, 0, 10f));
      Nodes.Add(new Vector3(-10, 0, -10));
      Nodes.Add(new Vector3(10f, 0, -10f));
    }
  }

  void OnDrawGizmosSelected()
  {
    for (int i = 0; i < Nodes.Count; ++i)
    {
      if (i < Nodes.Count - 1)
      {
        Gizmos.DrawLine(GetNodeWorldPosition(i), GetNodeWorldPosition(i + 1));
      }
      else
      {
        // The last node links back to node 0, closing the loop.
        Gizmos.DrawLine(GetNodeWorldPosition(i), GetNodeWorldPosition(0));
      }
    }

    if (EditMode)
    {
      for (int i = 0; i < Nodes.Count; ++i)
      {
        // Delete icons appear only while more than three nodes remain.
        if (CanDelete())
        {
          Vector3 pos = GetNodeWorldPosition(i);
          Gizmos.DrawIcon(pos, "delete.png");
        }

        Vector3 addPos = GetAddNodeWorldPosition(i);
        Gizmos.DrawIcon(addPos, "add.png");
      }
    }
    else
    {
      for (int i = 0; i < Nodes.Count; ++i)
      {
        Vector3 pos = GetNodeWorldPosition(i);
        Gizmos.DrawIcon(pos, "marker.png");
      }
    }

  }

  public Vector3 GetNodeWorldPosition(int i)
  {
    return Nodes[i] + transform.position;
  }

  public void SetNodeWorldPosition(int i, Vector3 pos)
  {
    Nodes[i] = pos - transform.position;
  }

  public Vector3 GetAddNodeWorldPosition(int i)
  {
    // Wraps so the last node's add point lies between it and node 0; with 3 nodes, i = 2 pairs
    // with node 0.
    int nextIndex = (i + 1) % Nodes.Count;
    return (GetNodeWorldPosition(i) + GetNodeWorldPosition(nextIndex)) / 2F;
  }

  public void AddNode(int i)
  {
    // Subtracting the position stores the midpoint as an offset, like the other nodes.
    Nodes.Insert(i + 1, GetAddNodeWorldPosition(i) - transform.position);
  }

  public bool CanDelete()
  {
    return Nodes.Count > 3;
  }

  public void DeleteNode(int i)
  {
    Nodes.RemoveAt(i);
  }

  public void GenerateWalls()
  {
    MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));

    Mesh mesh = filter.sharedMesh;
    if (mesh == null)
    {
      mesh = new Mesh();
      mesh.name = "Generated Wall Mesh";
      filter.sharedMesh = mesh;
    }
    else
    {
      mesh.Clear();
    }

    // Each node gives a top and a bottom vertex, and each segment to the next node takes two
    // triangles, so six indices.
    Vector3[] vertices = new Vector3[Nodes.Count * 2];
    int[] triangles = new int[Nodes.Count * 3 * 2];
    Vector2[] uv = new Vector2[vertices.Length];

    for (int i = 0; i < Nodes.Count; ++i)
    {
      vertices[i * 2] = Nodes[i] + new Vector3(0, wallHeight / 2F, 0);
      vertices[i * 2 + 1] = Nodes[i] + new Vector3(0, -wallHeight / 2F, 0);
      uv[i * 2] = Vector2.zero;
      uv[i * 2 + 1] = Vector2.zero;

      int nextIndex = (i + 1) % Nodes.Count;

      // The two branches use opposite winding, which flips the side the faces point to.
      if (wallsFaceOut)
      {
        triangles[i * 6 + 0] = i * 2;
        triangles[i * 6 + 1] = nextIndex * 2;
        triangles[i * 6 + 2] = i * 2 + 1;
        triangles[i * 6 + 3] = i * 2 + 1;
        triangles[i * 6 + 4] = nextIndex * 2;
        triangles[i * 6 + 5] = nextIndex * 2 + 1;
      }
      else
      {
        triangles[i * 6 + 0] = i * 2;
        triangles[i * 6 + 1] = i * 2 + 1;
        triangles[i * 6 + 2] = nextIndex * 2;
        triangles[i * 6 + 3] = i * 2 + 1;
        triangles[i * 6 + 4] = nextIndex * 2 + 1;
        triangles[i * 6 + 5] = nextIndex * 2;
      }
    }

    mesh.vertices = vertices;
    mesh.triangles = triangles;
    mesh.uv = uv;

    MeshCollider meshCollider = GetComponent<MeshCollider>();
    meshCollider.sharedMesh = mesh;
  }
}
