// Stand-in for the UnityEngine.UIElements namespace (Unity's UI Toolkit). The scripts import the
// namespace and use none of its types, so it holds only a placeholder that keeps the namespace.
namespace UnityEngine.UIElements
{
    internal static class NamespacePlaceholder
    {
    }
}
