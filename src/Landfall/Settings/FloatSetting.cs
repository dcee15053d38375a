/*
 * Numeric setting asset with bounds set in the inspector and a whole-number display flag, drawn by
 * the float cell UI, which receives the asset itself. Local values are stored as PlayerPrefs
 * floats and fall back to the default when absent.
 */
using Landfall.UI.SettingsUI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Landfall.Settings;

[CreateAssetMenu(menuName = "Landfall/Knightfall/Setting/Float Setting")]
public class FloatSetting : ClientSetting<float, SettingsFloatTypeUI>
{
    /// <summary>
    /// These bounds are only fields here; nothing in this class clamps the value to them.
    /// </summary>
    public float minValue = 0.1f;
    public float maxValue = 10f;

    public bool displayAsInt = false;

    public override GameObject GetTypePrefab()
    {
        return SingletonAsset<SettingsPrefabs>.Instance.floatTypePrefab;
    }

    protected override void SetupUI(SettingsFloatTypeUI ui, SettingsCellUI cellUI)
    {
        ui.Setup(value, this, cellUI);
    }

    protected override void SerializeLocal(float v)
    {
        PlayerPrefs.SetFloat(m_serializedName, v);
    }

    protected override void SerializeSyncable(float v)
    {
    }

    protected override void DeserializeLocal()
    {
        value = PlayerPrefs.GetFloat(m_serializedName, defualtValue);
    }

    protected override void DeserializeSyncable()
    {
    }
}
