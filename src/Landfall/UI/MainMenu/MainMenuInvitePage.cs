/*
 * Friend invite page that rebuilds its list of online Steam friends each time it is entered, with
 * one prefab cell per friend. Spawned cells are tracked so the next entry destroys them before
 * creating new ones, which keeps duplicates from piling up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class MainMenuInvitePage : MainMenuPage
{
    public Button backButton;
    public MainMenuPage backPage;
    public GameObject cellPrefab;
    public Transform content;

    private List<GameObject> spawnedContent = new List<GameObject>();

    private void Awake()
    {
        backButton.onClick.AddListener(GoBack);
    }

    /// <summary>
    /// Public so that each cell can return here after sending an invite.
    /// </summary>
    public void GoBack()
    {
        GetPageHandler().TransistionToPage(backPage, new SetActivePageTransistion());
    }

    public override void OnPageEnter()
    {
        base.OnPageEnter();
        PopulateList();
    }

    private void PopulateList()
    {
        ClearList();
        var steamFriends = SteamHandler.GetOnlineSteamFriends();

        foreach (var steamFriend in steamFriends)
        {
            // The cell prefab must carry an InviteCellUI, or Setup is called on null.
            var cell = Object.Instantiate(cellPrefab, content);
            var ui = cell.GetComponent<InviteCellUI>();
            spawnedContent.Add(cell);
            ui.Setup(steamFriend, this);
        }
    }

    private void ClearList()
    {
        foreach (var spawned in spawnedContent)
        {
            Destroy(spawned);
        }
        
        spawnedContent.Clear();
    }

    public override bool NeedsBackground()
    {
        return true;
    }
}
