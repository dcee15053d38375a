/*
 * Base for pages whose enter and exit hooks do nothing unless overridden.
 */
using UnityEngine;

namespace Landfall.UI;

public abstract class PageBase : MonoBehaviour
{
	public virtual void OnPageEnter()
	{
	}

	public virtual void OnPageExit()
	{
	}
}
