// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI package, not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds the selection and answers UI raycasts. Nothing is drawn here, so a raycast finds no UI
    /// and the pointer is never over UI.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
        private GameObject m_Selected;

        /// <summary>The first enabled event system, or null.</summary>
        public static EventSystem current
        {
            get
            {
                s_Enabled.RemoveAll(es => es == null);
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
        }

        /// <summary>The selected GameObject, or null.</summary>
        public GameObject currentSelectedGameObject => m_Selected;

        protected virtual void OnEnable() => s_Enabled.Add(this);

        protected virtual void OnDisable() => s_Enabled.Remove(this);

        /// <summary>Selects an object: the old one gets OnDeselect, the new one OnSelect.</summary>
        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == m_Selected)
            {
                return;
            }
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
            m_Selected = selected;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
        }

        /// <summary>Clears the results and adds nothing: no UI is drawn to be hit.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }
}
