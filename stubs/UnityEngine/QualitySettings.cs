// Stand-in for Unity's QualitySettings, QualityLevel, RenderSettings and Resolution: settings held as asked.
namespace UnityEngine
{
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public sealed class QualitySettings : Object
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog;
	}
}
