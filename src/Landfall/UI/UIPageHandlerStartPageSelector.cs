/*
 * Abstract component that supplies the UIPage to start on.
 */
using UnityEngine;

namespace Landfall.UI;

public abstract class UIPageHandlerStartPageSelector : MonoBehaviour
{
	public abstract UIPage GetStartPage();
}
