// Stand-in for Unity's Graphics and Gizmos: calls are counted or ignored, nothing is drawn.
namespace UnityEngine
{
	public sealed class Graphics
	{
		internal static int blits;

		public static void Blit(Texture source, RenderTexture dest, Material mat) { blits++; }
	}

	public sealed class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
