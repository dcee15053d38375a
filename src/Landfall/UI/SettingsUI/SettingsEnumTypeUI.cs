/*
 * Editor for a setting picked from a list of strings, shown as a dropdown with two step buttons. A
 * selection only updates currentValue and notifies the menu; the index reaches the setting's
 * callback in Apply, and Discard restores the last applied index. The step buttons set the
 * dropdown's value through its notifying setter, while Setup and Discard use the silent one.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.UI.SettingsUI
{
    public class SettingsEnumTypeUI : SettingsCellTypeUI
    {
        [SerializeField]
        private TMP_Dropdown m_dropdown;

        [SerializeField]
        private Button m_rightButton;

        [SerializeField]
        private Button m_leftButton;

        private Action<int> m_onValueApplied;

        private int currentValue;

        private int appliedValue;

        private void Start()
        {
            m_rightButton.onClick.AddListener(delegate
            {
                // The right button steps to the previous index and the left button to the next.
                Iterate(-1);
                Select();
            });
            m_leftButton.onClick.AddListener(delegate
            {
                Iterate(1);
                Select();
            });
        }

        public void Setup(string[] options, int selectedOption, Action<int> onValueApplied, SettingsCellUI ui)
        {
            InitInteral(ui);
            // Applied and current start equal, so HasChanged stays false until another option is
            // picked.
            appliedValue = selectedOption;
            currentValue = selectedOption;
            List<TMP_Dropdown.OptionData> optionData = new List<TMP_Dropdown.OptionData>();
            foreach (string option in options)
            {
                optionData.Add(new TMP_Dropdown.OptionData(option));
            }
            m_dropdown.options = optionData;
            m_dropdown.SetValueWithoutNotify(selectedOption);
            m_onValueApplied = onValueApplied;
        }

        public void OnValueUpdated(int value)
        {
            currentValue = value;
            onValueChanged?.Invoke();
            Select();
        }

        private void Iterate(int step)
        {
            int value = m_dropdown.value + step;
            // Wraps at both ends: with three options, -1 from index 0 gives 2 and +1 from 2 gives
            // 0.
            if (value < 0)
            {
                value = m_dropdown.options.Count - 1;
            }
            else if (value >= m_dropdown.options.Count)
            {
                value = 0;
            }
            m_dropdown.value = value;
        }

        public override void Apply()
        {
            // The callback runs only when the index differs, so repeated Apply calls never resend
            // a value.
            if (HasChanged())
            {
                appliedValue = currentValue;
                m_onValueApplied?.Invoke(currentValue);
            }
        }

        public override bool HasChanged()
        {
            return currentValue != appliedValue;
        }

        public override void Discard()
        {
            currentValue = appliedValue;
            m_dropdown.SetValueWithoutNotify(currentValue);
        }
    }
}
