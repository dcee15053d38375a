/*
 * One-time notice page whose continue button moves to the main page; it asks the handler for the
 * shared background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class MainMenuFirstStartupPage : MainMenuPage
{
    public UIPage mainPage;
    public Button continueButton;

    private void Awake()
    {
        continueButton.onClick.AddListener(() => GetPageHandler().TransistionToPage(mainPage, new SetActivePageTransistion()));
    }

    public override bool NeedsBackground()
    {
        return true;
    }
}
