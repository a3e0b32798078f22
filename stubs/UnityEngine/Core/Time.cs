// Stand-in for UnityEngine.Time (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Engine time, advanced by the EngineLoop by a fixed step per frame.</summary>
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime = 1f / 60f;

        public static float deltaTime => s_DeltaTime;

        /// <summary>Engine time as well, so runs are deterministic.</summary>
        public static float realtimeSinceStartup => s_Time;
    }
}
