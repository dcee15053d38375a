/*
 * Color selector button that shows the chosen color, opens the picker popup on click and fades a
 * hover highlight. On start it restores the saved index. Every selection repaints the swatch,
 * notifies subscribers and writes the index to PlayerPrefs at once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Landfall.UI.MainMenu;

public class SelectColorUI : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField] private CanvasGroup m_selectedGroup;
	public Image selectedColorImage;
	public SelectColorMenuUI selectMenu;

	private Action<int> m_OnColourChangedAction;

	private bool m_hoveredOn;

	private void Start()
	{
		// Goes through the full SelectColor path, so subscribers already added by then hear about
		// the restored color, and the saved value is written back.
		SelectColor(PlayerPrefs.GetInt("SelectedColor", 0));
	}

	public void AddOnColourChangeAction(Action<int> action)
	{
		m_OnColourChangedAction += action;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		selectMenu.ToggleOpen();
	}

	public void SelectColor(int colorIndex)
	{
		selectedColorImage.color = ColorDatabase.Instance.colors[colorIndex];
		m_OnColourChangedAction?.Invoke(colorIndex);
		PlayerPrefs.SetInt("SelectedColor", colorIndex);
		PlayerPrefs.Save();
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		m_hoveredOn = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		m_hoveredOn = false;
	}

	private void Update()
	{
		m_selectedGroup.alpha = Mathf.Lerp(m_selectedGroup.alpha, m_hoveredOn ? 1 : 0, Time.unscaledDeltaTime * 20f);
	}
}
