/*
 * Lets other code or the inspector fire a configured UnityEvent through CallEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class JustEvent : MonoBehaviour
{
	public void CallEvent()
	{
		this.justEvent.Invoke();
	}

	public UnityEvent justEvent;
}
