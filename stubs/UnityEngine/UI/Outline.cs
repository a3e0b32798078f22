// Stand-in for UnityEngine.UI.Outline (Unity UI package, not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>An outline effect on a graphic (nothing is drawn; only enabled matters).</summary>
    public class Outline : UIBehaviour
    {
    }
}
