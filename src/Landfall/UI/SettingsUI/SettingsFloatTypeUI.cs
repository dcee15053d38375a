/*
 * Editor for a bounded float setting, shown as a slider, a text field and a preview of the default
 * value. Slider moves and typed text update currentValue and notify the menu; the value reaches
 * FloatSetting only in Apply, and Discard restores the applied value. SetValue writes both
 * controls without notification, so syncing one from the other never re-enters these handlers.
 */
using System;
using System.Globalization;
using Landfall.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.UI.SettingsUI
{
    public class SettingsFloatTypeUI : SettingsCellTypeUI
    {
        [SerializeField]
        private Slider slider;

        [SerializeField]
        private TMP_InputField inputField;

        [SerializeField]
        private TextMeshProUGUI previewText;

        private float minValue;

        private float maxValue;

        private float currentValue;

        private float appliedValue;

        private FloatSetting m_setting;

        public void Setup(float value, FloatSetting setting, SettingsCellUI ui)
        {
            InitInteral(ui);
            m_setting = setting;
            minValue = setting.minValue;
            maxValue = setting.maxValue;
            slider.minValue = minValue;
            slider.maxValue = maxValue;
            currentValue = value;
            appliedValue = value;
            float defaultValue = setting.GetDefaultValue();
            // Invariant-culture formatting matches the parser in OnTextUpdated, so a decimal point
            // is used whatever the system locale.
            if (m_setting.displayAsInt)
            {
                previewText.text = Mathf.RoundToInt(defaultValue).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                previewText.text = defaultValue.ToString("F1", CultureInfo.InvariantCulture);
            }
            SetValue(value);
        }

        public void OnSliderUpdated(float value)
        {
            currentValue = value;
            // Only the text is refreshed; the slider already holds this value.
            SetTextValue(value);
            onValueChanged?.Invoke();
            Select();
        }

        public void OnTextUpdated(string text)
        {
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
            {
                // Input is rounded to one decimal, then clamped: "3.14" gives RoundToInt(31.4) =
                // 31, so 3.1; "250" with range 0..100 gives 100.
                currentValue = Mathf.Clamp(Mathf.RoundToInt(result * 10f) / 10f, minValue, maxValue);
            }
            else
            {
                // Unparsable text, including an empty field, resets to the setting's default.
                currentValue = m_setting.GetDefaultValue();
            }
            SetValue(currentValue);
            onValueChanged?.Invoke();
            Select();
        }

        private void SetValue(float v)
        {
            slider.SetValueWithoutNotify(v);
            SetTextValue(v);
        }

        private void SetTextValue(float v)
        {
            if (m_setting.displayAsInt)
            {
                inputField.SetTextWithoutNotify(Mathf.RoundToInt(v).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                inputField.SetTextWithoutNotify(v.ToString("F1", CultureInfo.InvariantCulture));
            }
        }

        public override void Apply()
        {
            if (HasChanged())
            {
                appliedValue = currentValue;
                m_setting.SetValue(currentValue);
            }
        }

        public override bool HasChanged()
        {
            // Differences up to 0.015 count as unchanged; applied 0.5 and current 0.51 report no
            // change.
            return Math.Abs(currentValue - appliedValue) > 0.015f;
        }

        public override void Discard()
        {
            currentValue = appliedValue;
            SetValue(currentValue);
        }
    }
}
