/*
 * Tab button that carries the armor index it selects.
 */
namespace Landfall.UI.MainMenu;

public class ArmorSelectionButton : TABS_Button
{
    public int index;
}
