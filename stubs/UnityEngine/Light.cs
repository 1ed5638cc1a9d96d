// Stand-in for Unity's lights and lens effects (Light, LensFlare, Flare, Projector, Skybox): state holders.
namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1;
		public float range = 10;
		public float spotAngle = 30;
		public LightShadows shadows;
		public float shadowStrength = 1;
		public Texture cookie;
		public Flare flare;
		public int cullingMask = -1;
	}

	public sealed class Flare : Object { }

	public sealed class LensFlare : Behaviour
	{
		public Flare flare;
		public float brightness = 1;
		public Color color = Color.white;
	}

	public sealed class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100;
		public float fieldOfView = 60;
		public float aspectRatio = 1;
		public bool orthographic;
		public float orthographicSize = 10;
		public int ignoreLayers;
		public Material material;
	}

	public sealed class Skybox : Behaviour
	{
		public Material material;
	}
}
