/*
 * Shows the first child while the local player is chatting and refreshes its text to the current
 * message each frame. The child is hidden otherwise.
 */
using TMPro;
using UnityEngine;

public class UI_Chat : MonoBehaviour {
	TextMeshProUGUI textObj;
	GameObject chatObj;

	private void Start()
	{
		textObj = GetComponentInChildren<TextMeshProUGUI>();
		chatObj = transform.GetChild(0).gameObject;
	}
	
	void Update ()
	{
		if (!Player.localplayer)
		{
			return;
		}
		if (Player.localplayer.data.isChatting)
		{
			// SetActive is called only when the state actually changes.
			if (!chatObj.activeSelf)
			{
				chatObj.SetActive(true);
			}
			textObj.text = Player.localplayer.data.currentChatMessage;
		}
		else
		{
			if (chatObj.activeSelf)
			{
				chatObj.SetActive(false);
			}
		}
	}
}
