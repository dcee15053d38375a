namespace Landfall.UI;

/// <summary>
/// A tab group as its buttons see it, without its button type.
/// </summary>
public interface ITABS
{
	void SelectGeneric(TABS_Button button);
}
