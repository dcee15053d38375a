/*
 * One row in the settings menu. Initialize labels it, spawns the setting's editor prefab under the
 * type parent, lets the setting configure that editor, and forwards the editor's value changes to
 * the menu. Apply, Discard and HasChanged pass straight to the editor, and clicking or hovering
 * selects the row.
 */
using Landfall.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Landfall.UI.SettingsUI
{
    public class SettingsCellUI : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler
    {
        [SerializeField]
        private RectTransform m_typeParent;

        public TextMeshProUGUI m_settingName;

        private IClientSetting m_setting;

        private SettingsMenu m_menu;

        private SettingsCellTypeUI typeUI;

        public void Initialize(IClientSetting setting, SettingsMenu menu)
        {
            m_settingName.text = setting.GetName();
            m_setting = setting;
            m_menu = menu;
            GameObject typeObject = Object.Instantiate(setting.GetTypePrefab(), m_typeParent);
            typeUI = typeObject.GetComponent<SettingsCellTypeUI>();
            setting.SetupUI(typeUI, this);
            // Subscribed after SetupUI, so a change raised during setup does not reach the menu.
            typeUI.onValueChanged += menu.OnSettingChanged;
        }

        public IClientSetting GetSetting()
        {
            return m_setting;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Select();
        }

        /// <summary>
        /// Apply, Discard and HasChanged need Initialize first, since typeUI is assigned only
        /// there.
        /// </summary>
        public void Apply()
        {
            typeUI.Apply();
        }

        public void Discard()
        {
            typeUI.Discard();
        }

        public bool HasChanged()
        {
            return typeUI.HasChanged();
        }

        public void Select()
        {
            m_menu.Select(this);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Select();
        }
    }
}
