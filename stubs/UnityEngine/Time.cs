// Stands in for UnityEngine.Time: simulated, each frame is a fixed 1/60 s.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f;

		internal static int frameCount { get; private set; }
		internal static double now { get { return frameCount / 60.0; } }

		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get { return (float)now; } }
		/// <summary>
		/// Always 1/60 s in this stub, unlike Unity, where frame lengths vary.
		/// </summary>
		public static float deltaTime { get { return FrameSeconds; } }

		internal static void Reset()
		{
			frameCount = 0;
		}

		internal static void Advance()
		{
			frameCount++;
		}
	}
}
