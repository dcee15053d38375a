/*
 * Client setting that stores the chosen server region as an integer index in PlayerPrefs and shows
 * it as a dropdown of six region names. GetRegionToken maps the stored index to a short region
 * code, for example 1 to "eu", which SettingsHandler.ApplyRegion uses. Only local storage is
 * supported, and both syncable paths throw NotSupportedException.
 */
using System;
using System.Linq;
using Landfall.Settings;
using Landfall.UI.SettingsUI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Landfall.Settings
{
    [CreateAssetMenu(menuName = "Landfall/Knightfall/Setting/Enum/RegionSetting")]
    public class RegionSetting : ClientSetting<int, SettingsEnumTypeUI>
    {
        /// <summary>
        /// Any index outside 0–5, negatives included, maps to "us".
        /// </summary>
        public static string GetRegionTokenFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return "us";
                case 1:
                    return "eu";
                case 2:
                    return "kr";
                case 3:
                    return "au";
                case 4:
                    return "sa";
                case 5:
                    return "za";
                default:
                    return "us";
            }
        }

        /// <summary>
        /// Names follow the same index order as the tokens. Out-of-range indices give "US East",
        /// while index 0, which shares the "us" token, is labelled "North America".
        /// </summary>
        public static string GetRegionNameFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return "North America";
                case 1:
                    return "Europe";
                case 2:
                    return "South Korea";
                case 3:
                    return "Australia";
                case 4:
                    return "South America";
                case 5:
                    return "South Africa";
                default:
                    return "US East";
            }
        }

        public override GameObject GetTypePrefab()
        {
            return SingletonAsset<SettingsPrefabs>.Instance.enumTypePrefab;
        }

        protected override void SetupUI(SettingsEnumTypeUI ui, SettingsCellUI cellUI)
        {
            // Labels are built in index order, so each label's list position is its region index
            // and the picked position can be stored directly.
            string[] regions = new[] { 0, 1, 2, 3, 4, 5 }.Select(GetRegionNameFromIndex).Select(o => $"{o}").ToArray();

            ui.Setup(regions, value, OnValueChanged, cellUI);
        }

        protected override void SerializeLocal(int v)
        {
            PlayerPrefs.SetInt(m_serializedName, v);
        }

        protected override void SerializeSyncable(int v)
        {
            throw new NotSupportedException();
        }

        protected override void DeserializeLocal()
        {
            // Falls back to defualtValue when the key has never been written.
            value = PlayerPrefs.GetInt(m_serializedName, defualtValue);
        }

        protected override void DeserializeSyncable()
        {
            throw new NotSupportedException();
        }

        private void OnValueChanged(int newValue)
        {
            SetValue(newValue);
        }

        public string GetRegionToken()
        {
            return GetRegionTokenFromIndex(value);
        }
    }
}
