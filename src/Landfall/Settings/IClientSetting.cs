using Landfall.UI.SettingsUI;
using UnityEngine;

namespace Landfall.Settings;

/// <summary>
/// A setting as the handler and the settings menu see it, whatever its value type.
/// </summary>
public interface IClientSetting
{
    string GetName();
    string GetSerializedName();
    string GetDescirption();
    Sprite GetIcon();
    GameObject GetTypePrefab();
    void SetupUI(SettingsCellTypeUI ui, SettingsCellUI cellUI);
    void Serialize();
    void Deserialize();
}
