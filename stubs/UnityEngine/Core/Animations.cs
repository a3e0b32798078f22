// Stand-in for the UnityEngine.Animations namespace (Unity engine, not rebuilt here); the project only names it.
namespace UnityEngine.Animations
{
    /// <summary>Placeholder so the namespace exists.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
