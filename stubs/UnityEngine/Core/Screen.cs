// Stand-in for UnityEngine.Screen (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Screen size in pixels; the host sets it (default 1920x1080).</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }
}
