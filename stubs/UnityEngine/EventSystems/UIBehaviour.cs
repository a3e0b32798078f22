// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI package, not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>Whether the component is enabled on an active GameObject.</summary>
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
