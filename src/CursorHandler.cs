/*
 * Shows and unlocks the cursor when the escape menu is open or there is no local player. Otherwise
 * it hides and locks the cursor.
 */
using UnityEngine;

public class CursorHandler : MonoBehaviour
{
	private void Update()
	{
		bool showCursor = Landfall.EscapeMenu.Open();
		if (!Player.localplayer)
		{
			showCursor = true;
		}
		Cursor.visible = showCursor;
		Cursor.lockState = (showCursor ? CursorLockMode.None : CursorLockMode.Locked);
	}
}
