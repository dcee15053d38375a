/*
 * Concrete page type keeping PageBase's empty enter and exit hooks.
 */
namespace Landfall.UI;

public class UISubPage : PageBase
{
}
