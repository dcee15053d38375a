/*
 * Client setting that stores a screen size as an int2, width in x and height in y, under two
 * PlayerPrefs keys. It shows a dropdown of the distinct sizes from Screen.resolutions. SetupUI and
 * OnValueChanged both rebuild the list through GetResolutions, so a dropdown position maps back to
 * the same size. SettingsHandler.ApplyVideoSettings later applies the stored value.
 */
using System;
using System.Linq;
using ExitGames.Client.Photon;
using Landfall.Settings;
using Landfall.UI.SettingsUI;
using UnityEngine;
using Unity.Mathematics;

namespace Landfall.Settings
{
    [CreateAssetMenu(menuName = "Landfall/Knightfall/Setting/Resolution Setting")]
    public class ResolutionSetting : ClientSetting<int2, SettingsEnumTypeUI>
    {
        public override GameObject GetTypePrefab()
        {
            return SingletonAsset<SettingsPrefabs>.Instance.enumTypePrefab;
        }

        protected override void SetupUI(SettingsEnumTypeUI ui, SettingsCellUI cellUI)
        {
            var resolutions = GetResolutions().Select(resolution => $"{resolution.width}x{resolution.height}").ToArray();

            var currentResolutionIndex = GetCurrentResolutionIndex();

            ui.Setup(resolutions, currentResolutionIndex, OnValueChanged, cellUI);
        }

        private Resolution[] GetResolutions()
        {
            // Walks Screen.resolutions from its last entry to its first.
            var res = Screen.resolutions.Reverse();
            var resolutions = new System.Collections.Generic.List<Resolution>();
            var previousResolution = new int2(0, 0);
            
            foreach (Resolution resolution in res) // Reversed for correct order
            {
                int2 resVect = new int2(resolution.width, resolution.height);
                // Compares only with the previous entry, so a size is dropped only when it sits
                // next to an equal one, such as 1920x1080 listed at several refresh rates. The
                // first of each run is kept.
                if (resVect.Equals(previousResolution)) continue;
                resolutions.Add(resolution);
                previousResolution = resVect;
            }

            return resolutions.ToArray();
        }

        private int GetCurrentResolutionIndex()
        {
            var resolutions = GetResolutions();
            for (var index = 0; index < resolutions.Length; index++)
            {
                var resolution = resolutions[index];
                // Only width and height are compared; refresh rate is ignored.
                if (resolution.height == value.y && resolution.width == value.x)
                    return index;
            }

            // Reached when the stored size is unsaved (0x0) or missing from the current list; the
            // dropdown then shows the first entry.
            Debug.LogError("Failed to get resolution index from value. Returning index 0");
            
            return 0;
        }
        
        protected override void SerializeLocal(int2 value)
        {
            PlayerPrefs.SetInt(m_serializedName + "_width", value.x);
            PlayerPrefs.SetInt(m_serializedName + "_height", value.y);
        }

        protected override void SerializeSyncable(int2 v)
        {
            throw new NotSupportedException();
        }

        protected override void DeserializeLocal()
        {
            // GetInt without a default returns 0 for a missing key, so an unsaved resolution reads
            // as 0x0.
            value.x = PlayerPrefs.GetInt(m_serializedName + "_width");
            value.y = PlayerPrefs.GetInt(m_serializedName + "_height");
        }

        protected override void DeserializeSyncable()
        {
            throw new NotSupportedException();
        }

        private void OnValueChanged(int newValue)
        {
            // newValue indexes a freshly rebuilt list and must fall within its bounds.
            var resolution = GetResolutions()[newValue];
            SetValue(new int2(resolution.width, resolution.height));
        }
    }
}
