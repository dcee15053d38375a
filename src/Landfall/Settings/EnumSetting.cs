/*
 * Generic setting for any enum type, shown as a picker that lists the enum's member names. Values
 * move between the enum and int by boxing through object, so the picker index, the stored
 * PlayerPrefs int and the enum's numeric value are treated as the same number.
 */
using System;
using System.Linq;
using Landfall.UI.SettingsUI;
using UnityEngine;

namespace Landfall.Settings
{
    public abstract class EnumSetting<T> : ClientSetting<T, SettingsEnumTypeUI> where T : Enum
    {
        public override GameObject GetTypePrefab()
        {
            return SingletonAsset<SettingsPrefabs>.Instance.enumTypePrefab;
        }

        protected override void SetupUI(SettingsEnumTypeUI ui, SettingsCellUI cellUI)
        {
            var values = Enum.GetValues(typeof(T)).Cast<T>();
            
            var names = values.Select(e => e.ToString()).ToArray();

            // The selected index passed in is the enum's numeric value, so it lines up with the
            // name list only while members are numbered 0, 1, 2 in order.
            ui.Setup(names, (int)(object)value, OnValueChanged, cellUI);
        }

        protected override void SerializeLocal(T v)
        {
            PlayerPrefs.SetInt(m_serializedName, (int)(object)v);
        }

        protected override void SerializeSyncable(T v)
        {
        }

        protected override void DeserializeLocal()
        {
            value = (T)(object)PlayerPrefs.GetInt(m_serializedName, (int)(object)defualtValue);
        }

        protected override void DeserializeSyncable()
        {
        }

        private void OnValueChanged(int newValue)
        {
            SetValue((T)(object)newValue);
        }
    }
}
