// Stand-in for TextMesh Pro's input field (TMPro): text with change and end-of-edit events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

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
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        /// <summary>Assigning different text (as typing does) raises onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        /// <summary>
        /// Empty in this stub; TextMesh Pro's field takes focus and begins editing here.
        /// </summary>
        public void ActivateInputField()
        {
        }

        /// <summary>Ends editing (focus lost): raises onEndEdit with the text.</summary>
        public void DeactivateInputField()
        {
            // Raised even when editing never began; TextMesh Pro ignores the call when the field
            // is not being edited.
            m_OnEndEdit.Invoke(m_Text);
        }

        private void SetText(string input, bool sendCallback)
        {
            string next = input ?? string.Empty;
            if (m_Text == next)
            {
                return;
            }
            m_Text = next;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(next);
            }
        }
    }
}
