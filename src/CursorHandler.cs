using UnityEngine;

public class CursorHandler : MonoBehaviour
{
	private void Update()
	{
		bool flag = Landfall.EscapeMenu.Open();
		if (!Player.localplayer)
		{
			flag = true;
		}
		Cursor.visible = flag;
		Cursor.lockState = (flag ? CursorLockMode.None : CursorLockMode.Locked);
	}
}
