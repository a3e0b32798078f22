// Stand-in for UnityEngine.Debug (Unity engine, not rebuilt here).
using System;

namespace UnityEngine
{
    /// <summary>Logging into EngineLoop.Log; DrawRay does nothing.</summary>
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => EngineLoop.WriteLog("[Log] " + Text(message));

        public static void LogWarning(object message) => EngineLoop.WriteLog("[Warning] " + Text(message));

        public static void LogError(object message) => EngineLoop.WriteLog("[Error] " + Text(message));

        public static void LogException(Exception exception) => EngineLoop.LogException(exception);

        /// <summary>
        /// Draws nothing here, unlike Unity, which shows the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
