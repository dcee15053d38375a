/*
 * Main menu page with no logic beyond asking for the shared background.
 */
namespace Landfall.UI.MainMenu;

public class WrongVersionPage : MainMenuPage
{
    public override bool NeedsBackground()
    {
        return true;
    }
}
