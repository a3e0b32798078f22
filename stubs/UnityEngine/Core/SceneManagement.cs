// Stand-in for UnityEngine.SceneManagement (Unity engine, not rebuilt here).
namespace UnityEngine.SceneManagement
{
    /// <summary>The one scene the EngineLoop holds.</summary>
    public struct Scene
    {
        /// <summary>The scene's root objects in hierarchy order.</summary>
        public GameObject[] GetRootGameObjects() => EngineLoop.Roots();
    }

    /// <summary>Access to the loaded scene.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
