using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a line of text for some seconds. A new notification replaces the one on screen.
/// </summary>
public class NotificationHandler : MonoBehaviour
{
	public static NotificationHandler instance;

	private TextMeshProUGUI text;

	private void Awake()
	{
		instance = this;
		text = GetComponentInChildren<TextMeshProUGUI>();
	}

	public void PlayNotification(string notification, float seconds)
	{
		// Stops the running one so its timer cannot hide this one early.
		StopAllCoroutines();
		StartCoroutine(DisplayNotification(notification, seconds));
	}

	private IEnumerator DisplayNotification(string notification, float seconds)
	{
		text.enabled = true;
		text.text = notification;
		yield return new WaitForSeconds(seconds);
		text.enabled = false;
	}
}
