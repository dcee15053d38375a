/*
 * Empty component with no behaviour in Start or Update.
 */
using UnityEngine;

public class UI_Card : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
