// Stand-in for Unity's QualitySettings, QualityLevel, RenderSettings and Resolution: settings held as asked.
namespace UnityEngine
{
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public sealed class QualitySettings : Object
	{
		static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_Level = (int)QualityLevel.Good;
		public static int antiAliasing;
		public static int pixelLightCount = 2;
		public static float shadowDistance = 50;

		public static string[] names { get { return (string[])s_Names.Clone(); } }
		public static QualityLevel currentLevel { get { return (QualityLevel)s_Level; } set { SetQualityLevel((int)value); } }
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
		public static void IncreaseLevel() { SetQualityLevel(s_Level + 1); }
		public static void DecreaseLevel() { SetQualityLevel(s_Level - 1); }

		internal static void ResetState() { s_Level = (int)QualityLevel.Good; antiAliasing = 0; pixelLightCount = 2; shadowDistance = 50; }
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		public static Material skybox;

		internal static void ResetState() { fog = false; fogColor = Color.gray; fogDensity = 0.01f; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1); skybox = null; }
	}
}
