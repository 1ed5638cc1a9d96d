// Stand-in for Unity's SystemInfo: the capabilities of a plain desktop machine.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static string graphicsDeviceName { get { return "Stand-in graphics device"; } }
	}
}
