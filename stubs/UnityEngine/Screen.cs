// Stand-in for Unity's Screen: a 1024x768 window whose size SetResolution changes.
namespace UnityEngine
{
	public static class Screen
	{
		static int w = 1024, h = 768;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }

		public static Resolution currentResolution
		{
			get { Resolution r = new Resolution(); r.width = w; r.height = h; return r; }
		}
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// This takes effect at once here, whereas Unity applies a resolution change when the
			// current frame ends.
			w = width; h = height; fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			w = 1024; h = 768; fullScreen = false; lockCursor = false;
		}
	}
}
