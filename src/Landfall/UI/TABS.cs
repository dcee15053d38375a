/*
 * Keeps one selected tab button: Select deselects the previous one, marks the new one and calls
 * OnSelected, and Start reselects the serialized initial button. SelectGeneric casts a base button
 * to ButtonType.
 */
using UnityEngine;

namespace Landfall.UI;

public abstract class TABS<ButtonType> : MonoBehaviour, ITABS where ButtonType : TABS_Button
{
	public ButtonType selectedButton;

	protected virtual void Start()
	{
		Select(selectedButton);
	}

	public void Select(ButtonType button)
	{
		if (selectedButton != null)
		{
			Deslect(selectedButton);
		}
		selectedButton = button;
		button.Select();
		OnSelected(button);
	}

	public void Deslect(ButtonType button)
	{
		selectedButton = null;
		button.Deslect();
	}

	public void SelectGeneric(TABS_Button button)
	{
		Select(button as ButtonType);
	}

	public abstract void OnSelected(ButtonType button);
}
