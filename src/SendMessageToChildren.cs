/*
 * Collects all of this object's descendants depth-first, not counting the object itself, and then
 * calls SendMessage with message on each one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SendMessageToChildren : MonoBehaviour {
	public string message;

	private List<Transform> allChildren = new List<Transform>();

	private void SendMessages() {
		allChildren.Clear();
		for (int child = 0; child < base.transform.childCount; child++) {
			FetchChildren(base.transform.GetChild(child));
		}
		for (int child = 0; child < allChildren.Count; child++) {
			allChildren[child].SendMessage(message);
		}
	}

	private void FetchChildren(Transform childrenOf) {
		allChildren.Add(childrenOf);
		for (int i = 0; i < childrenOf.childCount; i++) {
			FetchChildren(childrenOf.GetChild(i));
		}
	}
}
