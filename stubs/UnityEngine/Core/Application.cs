// Stand-in for UnityEngine.Application (Unity engine, not rebuilt here).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Application settings; desktop calls are written to the engine log.</summary>
    public static class Application
    {
        /// <summary>UNITY_DATA_PATH, or &lt;working dir&gt;/Assets as in the editor.</summary>
        public static string dataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "Assets") : path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Logs "[OpenURL] url"; nothing is opened.</summary>
        public static void OpenURL(string url) => EngineLoop.WriteLog("[OpenURL] " + url);
    }
}
