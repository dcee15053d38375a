/*
 * Spawns one settings row per setting under this transform and keeps every row spawned, across
 * calls, for lookup by index.
 */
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
        /// Grows with each SpawnSettings call and is not cleared here, so indexes count rows from
        /// all calls in spawn order.
        /// </summary>
        private List<SettingsCellUI> spawnedCells = new List<SettingsCellUI>();

        public IEnumerable<SettingsCellUI> SpawnSettings(IClientSetting[] settings, SettingsMenu menu)
        {
            List<SettingsCellUI> cells = new List<SettingsCellUI>();
            foreach (IClientSetting setting in settings)
            {
                SettingsCellUI cell = Object.Instantiate(m_settingsCellPrefab, base.transform).GetComponent<SettingsCellUI>();
                spawnedCells.Add(cell);
                cell.Initialize(setting, menu);
                cells.Add(cell);
            }
            // Holds only this call's rows, unlike spawnedCells.
            return cells;
        }

        public bool TryGetSpawnedCellByIndex(int index, out SettingsCellUI cell)
        {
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
