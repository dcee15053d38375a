using UnityEngine;

namespace Landfall.UI;

/// <summary>
/// The handler as a page sees it, without the handler's page type.
/// </summary>
public abstract class UIPageHandler : MonoBehaviour
{
	public abstract void TransistionToPage(UIPage page, PageTransistion pageTransistion);
}

/// <summary>
/// Shows one page of type T at a time. The first page comes from a UIPageHandlerStartPageSelector
/// on this object when there is one, so the first transition has a page to leave.
/// </summary>
public class UIPageHandler<T> : UIPageHandler where T : UIPage
{
	public T currentPage;

	protected virtual void Awake()
	{
		UIPageHandlerStartPageSelector startPageSelector = GetComponent<UIPageHandlerStartPageSelector>();
		if (startPageSelector != null)
		{
			currentPage = (T)startPageSelector.GetStartPage();
		}
	}

	public virtual void TransistionToPage(T page, PageTransistion pageTransistion)
	{
		pageTransistion.Transistion(currentPage, page);
		currentPage = page;
	}

	/// <summary>
	/// A page that is not a T throws here.
	/// </summary>
	public override void TransistionToPage(UIPage page, PageTransistion pageTransistion)
	{
		TransistionToPage((T)page, pageTransistion);
	}
}
