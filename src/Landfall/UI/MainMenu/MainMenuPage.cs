/*
 * Base for main menu pages, each stating whether it wants the shared background.
 */
namespace Landfall.UI.MainMenu;

public abstract class MainMenuPage : UIPage
{
    public abstract bool NeedsBackground();
}
