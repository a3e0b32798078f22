// Stand-in for UnityEngine.UI's LayoutRebuilder and VerticalLayoutGroup (Unity UI package, not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Layout rebuilds; nothing is laid out here.</summary>
    public class LayoutRebuilder
    {
        /// <summary>Does nothing: no layout is computed.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    /// <summary>Stacks its children vertically (marker only: no layout is computed).</summary>
    public class VerticalLayoutGroup : UIBehaviour
    {
    }
}
