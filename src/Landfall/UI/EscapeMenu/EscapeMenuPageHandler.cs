/*
 * Escape-menu page handler that allows closing only from the main page, and steps back to whatever
 * parent page the current page declares.
 */
namespace Landfall.UI.EscapeMenu;

public class EscapeMenuPageHandler : UIPageHandler<UIPage>
{
    public bool CanClose()
    {
        return currentPage is EscapeMenuMainPage;
    }

    public void GoBack()
    {
        if(currentPage is IHasParentPage p)
        {
            var (parentPage, pageTransistion) = p.GetParentPage();
            TransistionToPage(parentPage, pageTransistion);
        }
    }
}
