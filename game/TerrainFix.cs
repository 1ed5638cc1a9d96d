using UnityEngine;
 
public class TerrainFix : MonoBehaviour                                        // Bug fix script since terrains loose their lightmap and data on restart
{
	
	void Start () 
	{
		// Takes the terrain data from the collider on the same object. The lightmap index is fixed
		// at 1.
		GetComponent<Terrain>().terrainData =  GetComponent<TerrainCollider>().terrainData;
		GetComponent<Terrain>().lightmapIndex = 1;
	}
}
