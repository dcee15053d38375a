namespace Landfall.UI;

/// <summary>
/// A page shown by the page handler above it in the hierarchy.
/// </summary>
public class UIPage : PageBase
{
	protected UIPageHandler pageHandler;

	protected virtual void Start()
	{
		pageHandler = GetComponentInParent<UIPageHandler>();
	}

	public UIPageHandler GetPageHandler()
	{
		return pageHandler;
	}
}
