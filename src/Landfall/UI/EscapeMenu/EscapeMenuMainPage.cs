/*
 * Wires the escape menu's main page buttons. Resume closes the menu and settings switches to the
 * settings page. Back-to-menu disconnects from Photon, reports the disconnect to PlayFab, closes
 * the waiting-for-players overlay and loads the start menu scene.
 */
using System.Collections.Generic;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Landfall.UI.EscapeMenu;

public class EscapeMenuMainPage : UIPage
{
    public Landfall.EscapeMenu escapeMenu;
    public UIPage settingsPage;

    public Button resumeButton;
    public Button settingsButton;
    public Button backToMenuButton;
    public Button cancelButton;

    private void Awake()
    {
        resumeButton.onClick.AddListener(() => escapeMenu.CloseMenu());
        settingsButton.onClick.AddListener(() => pageHandler.TransistionToPage(settingsPage, new SetActivePageTransistion()));
        backToMenuButton.onClick.AddListener(() => {
            PhotonNetwork.Disconnect();
            Playfab.PlayfabHandler.SendPlaystreamEvent("disconnected_from_game", new Dictionary<string, string>());
            WaitingForPlayersUI.CloseUI();
            SceneManager.LoadScene("StartMenu");
        });
    }
}
