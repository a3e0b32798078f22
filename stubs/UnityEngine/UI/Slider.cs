// Stand-in for UnityEngine.UI.Slider (Unity UI package, not rebuilt here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A value between minValue and maxValue; onValueChanged fires only
    /// when the stored value changes.
    /// </summary>
    public class Slider : Selectable
    {
        /// <summary>The value-changed event type.</summary>
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        /// <summary>Lower bound; the value is clamped again when it changes.</summary>
        public float minValue
        {
            get => m_MinValue;
            set
            {
                if (m_MinValue != value)
                {
                    m_MinValue = value;
                    Set(m_Value, true);
                }
            }
        }

        /// <summary>Upper bound; the value is clamped again when it changes.</summary>
        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                if (m_MaxValue != value)
                {
                    m_MaxValue = value;
                    Set(m_Value, true);
                }
            }
        }

        public float value
        {
            get => m_Value;
            set => Set(value, true);
        }

        /// <summary>Sets the value (clamped) without firing onValueChanged.</summary>
        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            if (notify)
            {
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}
