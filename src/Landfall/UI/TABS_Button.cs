using UnityEngine;
using UnityEngine.EventSystems;

namespace Landfall.UI;

/// <summary>
/// One tab. A click selects it in the tab group above it; selectedGraphic, when set, shows while
/// it is selected.
/// </summary>
public class TABS_Button : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	public GameObject selectedGraphic;

	public void OnPointerClick(PointerEventData eventData)
	{
		GetComponentInParent<ITABS>().SelectGeneric(this);
	}

	public void Select()
	{
		SetSelected(true);
	}

	public void Deslect()
	{
		SetSelected(false);
	}

	private void SetSelected(bool selected)
	{
		if (selectedGraphic != null)
		{
			selectedGraphic.SetActive(selected);
		}
	}
}
