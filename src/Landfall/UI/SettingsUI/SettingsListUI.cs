using System.Collections.Generic;
using Landfall.Settings;
using UnityEngine;

namespace Landfall.UI.SettingsUI
{
    public class SettingsListUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_settingsCellPrefab;

        /// <summary>
        /// Holds every cell spawned over this list's lifetime, in spawn order across calls.
        /// </summary>
        private List<SettingsCellUI> spawnedCells = new List<SettingsCellUI>();

        public IEnumerable<SettingsCellUI> SpawnSettings(IClientSetting[] settings, SettingsMenu menu)
        {
            // The returned list holds only the cells from this call.
            List<SettingsCellUI> list = new List<SettingsCellUI>();
            IClientSetting[] array = settings;
            foreach (IClientSetting setting in array)
            {
                SettingsCellUI component = Object.Instantiate(m_settingsCellPrefab, base.transform).GetComponent<SettingsCellUI>();
                spawnedCells.Add(component);
                component.Initialize(setting, menu);
                list.Add(component);
            }
            return list;
        }

        public bool TryGetSpawnedCellByIndex(int index, out SettingsCellUI cell)
        {
            // An index past the end returns false with a null cell.
            if (spawnedCells.Count > index)
            {
                cell = spawnedCells[index];
                return true;
            }
            cell = null;
            return false;
        }
    }
}
