// Stand-in for UnityEngine.UI.Toggle (Unity UI package, not rebuilt here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>An on/off switch; onValueChanged fires only when isOn changes.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>The value-changed event type.</summary>
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;

        [SerializeField]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (notify)
            {
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>A left click flips isOn when the toggle is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
