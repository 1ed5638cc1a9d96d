// Stand-in for Unity's Graphics and Gizmos: calls are recorded as asked, nothing is drawn.
namespace UnityEngine
{
	public sealed class Graphics
	{
		internal static int blits;

		public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null, -1); }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { blits++; }
		public static void Blit(Texture source, Material mat) { Blit(source, null, mat, -1); }
	}

	public sealed class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}
}
