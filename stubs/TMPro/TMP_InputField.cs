// Stand-in for TMPro.TMP_InputField (TextMesh Pro package, not rebuilt here).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// An editable TextMesh Pro text. Setting text fires onValueChanged when it changes; the end of
    /// an edit is the user's (the host fires it with onEndEdit.Invoke(text)).
    /// </summary>
    public class TMP_InputField : Selectable
    {
        /// <summary>The text-changed event type.</summary>
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        /// <summary>The end-of-edit event type.</summary>
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public SubmitEvent onEndEdit
        {
            get => m_OnEndEdit;
            set => m_OnEndEdit = value;
        }

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}
