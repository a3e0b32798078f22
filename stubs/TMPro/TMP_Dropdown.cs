// Stand-in for TMPro.TMP_Dropdown (TextMesh Pro package, not rebuilt here).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// A TextMesh Pro choice among options. Setting value clamps it to the options and fires
    /// onValueChanged when it changes; with no options it is left as it is.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        /// <summary>One option.</summary>
        [Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
            }
        }

        /// <summary>The value-changed event type.</summary>
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private int m_Value;

        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get => m_Options;
            set => m_Options = value;
        }

        public int value
        {
            get => m_Value;
            set
            {
                if (m_Options.Count == 0)
                {
                    return;
                }
                int clamped = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (m_Value == clamped)
                {
                    return;
                }
                m_Value = clamped;
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }
}
