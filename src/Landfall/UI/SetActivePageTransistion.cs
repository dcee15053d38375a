/*
 * Swaps pages instantly; the exit hook runs while its page is still active, the enter hook once
 * active.
 */
namespace Landfall.UI;

public class SetActivePageTransistion : PageTransistion
{
	public override void Transistion(PageBase oldSubPage, PageBase newSubPage)
	{
		oldSubPage.OnPageExit();
		oldSubPage.gameObject.SetActive(value: false);
		newSubPage.gameObject.SetActive(value: true);
		newSubPage.OnPageEnter();
	}
}
