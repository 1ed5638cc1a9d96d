// Stand-in for Unity's Terrain and TerrainData: state holders (the terrain asset and its lightmap slot); nothing is drawn.
namespace UnityEngine
{
	public sealed class TerrainData : Object { }

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public int lightmapIndex = -1;
	}
}
