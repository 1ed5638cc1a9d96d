// Stand-in for Unity's Light and LensFlare: state holders.
namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 1;
		public LightShadows shadows;
		public Texture cookie;
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness = 1;
	}
}
