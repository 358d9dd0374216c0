// Stand-in for the Unity engine: Time, advanced by EngineLoop by a fixed step per frame.
namespace UnityEngine
{
	public sealed class Time
	{
		static float sTime;
		static float sDeltaTime;
		static float sRealtime;
		static int sFrameCount;
		static float sTimeScale = 1f;

		/// <summary>Scaled seconds since the start, at the beginning of this frame.</summary>
		public static float time { get { return sTime; } }
		public static float deltaTime { get { return sDeltaTime; } }
		public static int frameCount { get { return sFrameCount; } }

		/// <summary>Unscaled seconds since the start.</summary>
		public static float realtimeSinceStartup { get { return sRealtime; } }

		public static float timeScale {
			get { return sTimeScale; }
			set { sTimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance ()
		{
			sFrameCount++;
			sDeltaTime = EngineLoop.cFrameTime * sTimeScale;
			sTime += sDeltaTime;
			sRealtime += EngineLoop.cFrameTime;
		}

		internal static void Clear ()
		{
			sTime = 0f;
			sDeltaTime = 0f;
			sRealtime = 0f;
			sFrameCount = 0;
			sTimeScale = 1f;
		}
	}
}
