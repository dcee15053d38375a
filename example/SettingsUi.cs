// The settings page shared by the main menu and the escape menu, with the cell prefabs it spawns.
using Landfall.Settings;
using Landfall.UI.SettingsUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class SettingsUi
{
    /// <summary>
    /// Set once and kept for the process, so the main menu and the escape menu share one cell
    /// prefab; RegisterPrefabs also treats it as the made-once flag.
    /// </summary>
    private static GameObject cellPrefab;

    /// <summary>
    /// A settings page (list, info screen, apply button) under parent; the caller sets its parentPage.
    /// </summary>
    public static SettingsMenu Build(Transform parent)
    {
        // Runs first, so cellPrefab exists before it is handed to the list below.
        RegisterPrefabs();
        SettingsMenu menu = GameHost.Ui<SettingsMenu>(parent, "SettingsMenu");
        SettingsListUI list = GameHost.Ui<SettingsListUI>(menu.transform, "SettingsList");
        GameHost.Set(list, "m_settingsCellPrefab", cellPrefab);
        SettingsInfoScreenUI info = GameHost.Ui<SettingsInfoScreenUI>(menu.transform, "SettingsInfo");
        GameHost.Set(info, "m_settingHeader", GameHost.Ui<TextMeshProUGUI>(info.transform, "Header"));
        GameHost.Set(info, "m_settingInfo", GameHost.Ui<TextMeshProUGUI>(info.transform, "Info"));
        GameHost.Set(info, "m_settingsIcon", GameHost.Ui<Image>(info.transform, "Icon"));
        GameHost.Set(menu, "m_settingsListUI", list);
        GameHost.Set(menu, "m_settingsInfoUI", info);
        GameHost.Set(menu, "m_applySettingsButton", GameHost.Ui<Button>(menu.transform, "ApplySettingsButton"));
        return menu;
    }

    /// <summary>
    /// The cell prefab and the "SettingsPrefabs" asset with one editor prefab per setting type, made once.
    /// </summary>
    private static void RegisterPrefabs()
    {
        // Later calls return here, so the "SettingsPrefabs" resource is created and registered
        // only once.
        if (cellPrefab != null)
        {
            return;
        }
        cellPrefab = EngineLoop.CreatePrefab("SettingsCell", root =>
        {
            SettingsCellUI cell = root.AddComponent<SettingsCellUI>();
            cell.m_settingName = GameHost.Ui<TextMeshProUGUI>(root.transform, "Name");
            GameHost.Set(cell, "m_typeParent", GameHost.Child(root.transform, "Type", typeof(RectTransform)).GetComponent<RectTransform>());
        });
        // Holds one editor prefab per setting type; only the enum and float editors are built
        // here.
        SettingsPrefabs prefabs = ScriptableObject.CreateInstance<SettingsPrefabs>();
        prefabs.enumTypePrefab = EngineLoop.CreatePrefab("SettingsEnumType", root =>
        {
            SettingsEnumTypeUI ui = root.AddComponent<SettingsEnumTypeUI>();
            TMP_Dropdown dropdown = GameHost.Ui<TMP_Dropdown>(root.transform, "Dropdown");
            dropdown.onValueChanged.AddListener(ui.OnValueUpdated);
            GameHost.Set(ui, "m_dropdown", dropdown);
            GameHost.Set(ui, "m_rightButton", GameHost.Ui<Button>(root.transform, "RightButton"));
            GameHost.Set(ui, "m_leftButton", GameHost.Ui<Button>(root.transform, "LeftButton"));
        });
        prefabs.floatTypePrefab = EngineLoop.CreatePrefab("SettingsFloatType", root =>
        {
            SettingsFloatTypeUI ui = root.AddComponent<SettingsFloatTypeUI>();
            Slider slider = GameHost.Ui<Slider>(root.transform, "Slider");
            slider.onValueChanged.AddListener(ui.OnSliderUpdated);
            TMP_InputField input = GameHost.Ui<TMP_InputField>(root.transform, "Input");
            input.onEndEdit.AddListener(ui.OnTextUpdated);
            GameHost.Set(ui, "slider", slider);
            GameHost.Set(ui, "inputField", input);
            GameHost.Set(ui, "previewText", GameHost.Ui<TextMeshProUGUI>(root.transform, "Preview"));
        });
        // Registered only after both editor prefabs are assigned, so anything that loads it by
        // this name sees them set.
        EngineLoop.RegisterResource("SettingsPrefabs", prefabs);
    }
}
