// Stand-in for Unity's Time: simulated frame clock advanced by Engine.Step; realtimeSinceStartup is the wall clock.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		internal static float frameTime, frameDelta, fixedTime, nextFixed, smoothDelta;
		internal static bool inFixed;
		static int frames;
		static float scale = 1f, fixedDelta = 0.02f;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float time { get { return inFixed ? fixedTime : frameTime; } }
		public static float deltaTime { get { return inFixed ? fixedDelta : frameDelta; } }
		public static float smoothDeltaTime { get { return smoothDelta; } }
		public static float fixedDeltaTime { get { return fixedDelta; } }
		public static int frameCount { get { return frames; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		/// <summary>
		/// These are read-only here, whereas Unity's timeScale and fixedDeltaTime can also be set,
		/// so here they stay at 1 and 0.02.
		/// </summary>
		public static float timeScale { get { return scale; } }

		internal static void BeginFrame(float dt)
		{
			frames++;
			frameDelta = dt * scale;
			frameTime += frameDelta;
			smoothDelta = smoothDelta == 0f ? frameDelta : smoothDelta + (frameDelta - smoothDelta) * 0.2f;
		}

		internal static void BeginFixed() { fixedTime = nextFixed; inFixed = true; }
		internal static void EndFixed() { nextFixed += fixedDelta; inFixed = false; }

		internal static void Reset()
		{
			frameTime = frameDelta = fixedTime = nextFixed = smoothDelta = 0f;
			clock.Restart();
			frames = 0;
			scale = 1f;
			fixedDelta = 0.02f;
			inFixed = false;
		}
	}
}
