/*
 * Abstract strategy for switching from one page to another.
 */
namespace Landfall.UI;

public abstract class PageTransistion
{
	public abstract void Transistion(PageBase oldSubPage, PageBase newSubPage);
}
