/*
 * A swatch in the color picker menu, painted from the color database at the index the menu
 * assigns. Clicking reports that index to the menu and snaps the hover highlight off, because the
 * menu then closes and this cell's Update stops fading it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class SelectColorCell : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
{
	public CanvasGroup selectedGroup;

	public Image image;

	private bool hoveredOn;

	private int colorIndex;

	private SelectColorMenuUI selectUI;

	public void Setup(int colorIndex, SelectColorMenuUI selectUI)
	{
		this.selectUI = selectUI;
		this.colorIndex = colorIndex;
		// Throws if the index is past the end of the database's color list.
		image.color = ColorDatabase.Instance.colors[colorIndex];
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		selectUI.OnSelectColor(colorIndex);
		hoveredOn = false;
		selectedGroup.alpha = 0f;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		hoveredOn = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		hoveredOn = false;
	}

	private void Update()
	{
		selectedGroup.alpha = Mathf.Lerp(selectedGroup.alpha, hoveredOn ? 1 : 0, Time.unscaledDeltaTime * 20f);
	}
}
