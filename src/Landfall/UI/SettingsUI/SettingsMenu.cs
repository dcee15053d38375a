/*
 * Settings page that, on start, builds one cell per registered setting through the list UI,
 * selects the first cell and shows its details. Cells hold pending edits. Applying pushes each
 * edit into its setting, then has the handler apply video, audio and region settings and save;
 * discarding reverts the edits. The apply button does this and returns to the parent page, which
 * is also reported for back navigation.
 */
using System.Collections.Generic;
using System.Linq;
using Landfall.Settings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Landfall.UI.SettingsUI;

public class SettingsMenu : MainMenu.MainMenuPage, IHasParentPage
{
    public UIPage parentPage;

    [SerializeField] private SettingsListUI m_settingsListUI;
    [SerializeField] private SettingsInfoScreenUI m_settingsInfoUI;
    [SerializeField] private Button m_applySettingsButton;

    private SettingsCellUI m_selectedCell;
    /// <summary>
    /// Stays null until Start spawns the cells, so discarding, checking for changes and applying
    /// all need Start to have run first.
    /// </summary>
    private IEnumerable<SettingsCellUI> m_spawnedCells;

    protected override void Start()
    {
        base.Start();
        m_applySettingsButton.onClick.AddListener(OnApplyClick);

        SpawnSettingsUI();
    }

    public override bool NeedsBackground()
    {
        return true;
    }

    public void SpawnSettingsUI()
    {
        var settings = SettingsHandler.AllSettings;
        m_spawnedCells = m_settingsListUI.SpawnSettings(settings, this);

        // With no settings there is no cell 0, so nothing is selected and the info panel stays
        // empty.
        if(m_settingsListUI.TryGetSpawnedCellByIndex(0, out var cellUI)) Select(cellUI);
    }

    public void Select(SettingsCellUI cellUI)
    {
        m_selectedCell = cellUI;
        
        // The info panel is optional, and the selected cell is still tracked without it.
        if (m_settingsInfoUI != null)
        {
            m_settingsInfoUI.Setup(cellUI.GetSetting());
        }
    }

    private void OnApplyClick()
    {
        OnSettingChanged();
        
        GetPageHandler().TransistionToPage(parentPage, new SetActivePageTransistion());
    }

    public void DiscardChanges()
    {
        foreach (var spawnedCell in m_spawnedCells)
        {
            spawnedCell.Discard();
        }
    }

    public bool HasModifiedSetting()
    {
        return m_spawnedCells.Any(spawnedCell => spawnedCell.HasChanged());
    }

    public void OnSettingChanged()
    {
        foreach (var spawnedCell in m_spawnedCells)
        {
            spawnedCell.Apply();
        }
        // Runs only after every cell has written its value, so these steps work on the full set of
        // edits; saving comes last.
        SettingsHandler.ApplyVideoSettings();
        SettingsHandler.ApplyAudioSettings();
        SettingsHandler.ApplyRegion();
        SettingsHandler.SaveSettings();
    }
    
    public (UIPage, PageTransistion) GetParentPage()
    {
        return (parentPage, new SetActivePageTransistion());
    }

    public bool OnAttemptGoToParent()
    {
        return true;
    }
}
