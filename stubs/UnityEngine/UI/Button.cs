// Stand-in for UnityEngine.UI.Button (Unity UI package, not rebuilt here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A push button. A left click (OnPointerClick, or ExecuteEvents with pointerClickHandler) fires
    /// onClick when the button is active and interactable; onClick.Invoke() fires it directly.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        /// <summary>The click event type.</summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }
}
