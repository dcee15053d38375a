/*
 * Main menu landing page. Its buttons open the invite and settings pages or fade into the shooting
 * range scene. On start it logs in to PlayFab with Steam, and the login callback decides whether
 * to divert to the wrong-build page or the one-time startup notice.
 */
using System.Collections.Generic;
using Landfall.Playfab;
using PlayFab.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class MainMenuMainPage : MainMenuPage
{
    public UIPage m_wrongBuildPage;
    public UIPage m_invitePage;
    public UIPage m_settingPage;
    public UIPage m_firstStartupPage;
    public Button m_inviteButton;
    public Button m_settingsButton;
    public Button m_shootingRangeButton;

    private void Awake()
    {
        m_inviteButton.onClick.AddListener(() => GetPageHandler().TransistionToPage(m_invitePage, new SetActivePageTransistion()));
        m_settingsButton.onClick.AddListener(() => GetPageHandler().TransistionToPage(m_settingPage, new SetActivePageTransistion()));

        m_shootingRangeButton.onClick.AddListener(() => {
            
            // The lobby updates, the scene load and the fade-out are handed over as the fade-in
            // callback, while the analytics event below is sent straight away on click.
            TransistionHandler.FadeIn(() =>
            {
                PhotonServerConnector.SteamLobby.ReadyUp(false);
                PhotonServerConnector.SteamLobby.WentToShootingRange();
                SceneManager.LoadScene("ShootingRange");
                TransistionHandler.FadeOut();
            });
            
            PlayfabHandler.SendPlaystreamEvent("entered_shooting_range", new Dictionary<string, string>());
        });
    }

    protected override void Start()
    {
        base.Start();
        PlayfabHandler.LoginWithSteam(loginResult =>
        {
            // The build flag is cast straight to bool. A wrong build takes priority, so the
            // startup notice is considered only for a correct build.
            if (!(bool)loginResult[PlayfabHandler.CORRECT_BUILD_KEY])
            {
                GetPageHandler().TransistionToPage(m_wrongBuildPage, new SetActivePageTransistion());
            }
            else if (PlayerPrefs.GetInt("HasReadStartupNotice", 0) == 0)
            {
                // The flag is saved before the page is shown, so the notice appears only once even
                // if continue is never pressed.
                PlayerPrefs.SetInt("HasReadStartupNotice", 1);
                GetPageHandler().TransistionToPage(m_firstStartupPage, new SetActivePageTransistion());
            }

            // Sent on every branch, including when neither page is shown.
            PlayfabHandler.SendPlaystreamEvent("entered_main_menu", new Dictionary<string, string>());
        });
    }

    public override bool NeedsBackground()
    {
        return false;
    }
}
