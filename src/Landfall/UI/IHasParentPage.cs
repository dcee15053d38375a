namespace Landfall.UI;

/// <summary>
/// A page that Back leads away from, to the page and transition it names.
/// </summary>
public interface IHasParentPage
{
	(UIPage, PageTransistion) GetParentPage();

	bool OnAttemptGoToParent();
}
