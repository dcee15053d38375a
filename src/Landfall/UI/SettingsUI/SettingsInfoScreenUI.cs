/*
 * Fills the info panel with a setting's name, description and icon. With no icon, the image object
 * is hidden and the previous sprite stays assigned but unseen.
 */
using Landfall.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.UI.SettingsUI
{
    public class SettingsInfoScreenUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_settingHeader;

        [SerializeField]
        private TextMeshProUGUI m_settingInfo;

        [SerializeField]
        private Image m_settingsIcon;

        public void Setup(IClientSetting setting)
        {
            m_settingHeader.text = setting.GetName();
            m_settingInfo.text = setting.GetDescirption();
            Sprite icon = setting.GetIcon();
            if (icon != null)
            {
                m_settingsIcon.sprite = icon;
            }
            m_settingsIcon.gameObject.SetActive(icon != null);
        }
    }
}
