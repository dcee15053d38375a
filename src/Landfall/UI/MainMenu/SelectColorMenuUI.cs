/*
 * Color picker popup that toggles its own active state. The first time it is opened or closed, it
 * binds each child swatch to that child's sibling index. Choosing a swatch closes the menu and
 * forwards the index.
 */
using UnityEngine;

namespace Landfall.UI.MainMenu;

public class SelectColorMenuUI : MonoBehaviour
{
	public SelectColorUI ColorUI;

	public Transform contentParent;

	private bool initialized;

	public bool Open => base.gameObject.activeSelf;

	public void ToggleOpen()
	{
		this.gameObject.SetActive(!Open);
		TryInitialize();
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
		TryInitialize();
	}

	private void TryInitialize()
	{
		if (initialized)
		{
			return;
		}

		var max = contentParent.childCount;
		
		for (var i = 0; i < max; i++)
		{
			// Every child of the content parent must have a SelectColorCell.
			var colorCell = contentParent.GetChild(i).GetComponent<SelectColorCell>();
			
			colorCell.Setup(i, this);
		}

		initialized = true;
	}

	public void OnSelectColor(int colorIndex)
	{
		Close();
		ColorUI.SelectColor(colorIndex);
	}
}
