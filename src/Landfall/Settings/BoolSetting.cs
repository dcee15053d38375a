/*
 * Stores a yes/no client setting, shown as a two-option picker with labels set in the inspector.
 * Local persistence writes 1 or 0 to PlayerPrefs under the serialized name, and the syncable hooks
 * do nothing.
 */
using Landfall.UI.SettingsUI;
using UnityEngine;

namespace Landfall.Settings;

[CreateAssetMenu(menuName = "Landfall/Knightfall/Setting/Bool Setting")]
public class BoolSetting : ClientSetting<bool, SettingsEnumTypeUI>
{
    public string falseValueName = "Off";
    public string trueValueName = "On";

    public override GameObject GetTypePrefab()
    {
        return SingletonAsset<SettingsPrefabs>.Instance.enumTypePrefab;
    }

    protected override void SetupUI(SettingsEnumTypeUI ui, SettingsCellUI cellUI)
    {
        // Index 0 maps to false and index 1 to true, which matches the non-zero test in
        // OnValueChanged.
        ui.Setup(new []{ falseValueName , trueValueName }, value ? 1 : 0, OnValueChanged, cellUI);
    }

    protected override void SerializeLocal(bool v)
    {
        PlayerPrefs.SetInt(m_serializedName, v ? 1 : 0);
    }

    protected override void SerializeSyncable(bool v)
    {
    }

    protected override void DeserializeLocal()
    {
        // Falls back to the default when the key was never written, and any non-zero stored int
        // reads as true.
        value = PlayerPrefs.GetInt(m_serializedName, defualtValue ? 1 : 0) != 0;
    }

    protected override void DeserializeSyncable()
    {
    }

    private void OnValueChanged(int newValue)
    {
        SetValue(newValue != 0);
    }
}
