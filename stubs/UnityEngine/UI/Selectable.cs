// Stand-in for UnityEngine.UI.Selectable (Unity UI package, not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the controls the user can operate: interactable state and target graphic.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>
        /// The graphic that shows the control's state. When none was set it is the Graphic on the same
        /// GameObject, as the editor fills it in when the control is added.
        /// </summary>
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Graphic>();
                }
                return m_TargetGraphic;
            }
            set => m_TargetGraphic = value;
        }

        /// <summary>The target graphic as an Image.</summary>
        public Image image
        {
            get => targetGraphic as Image;
            set => targetGraphic = value;
        }

        public bool IsInteractable() => m_Interactable;
    }
}
