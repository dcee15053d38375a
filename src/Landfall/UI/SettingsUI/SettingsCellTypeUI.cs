/*
 * Base for a settings row's value editor: subclasses keep a pending value against an applied one
 * through Apply, HasChanged and Discard, and raise onValueChanged. Hovering selects the owning
 * row, so InitInteral must run before any pointer event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Landfall.UI.SettingsUI
{
    public abstract class SettingsCellTypeUI : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler
    {
        private SettingsCellUI m_settingsCellUI;

        public Action onValueChanged;

        public abstract void Apply();

        public abstract bool HasChanged();

        public abstract void Discard();

        public void InitInteral(SettingsCellUI ui)
        {
            m_settingsCellUI = ui;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Select();
        }

        protected void Select()
        {
            m_settingsCellUI.Select();
        }
    }
}
