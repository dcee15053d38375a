/*
 * Turns a clock dial about z by 360° × dayTime, so 0.25 gives 90°. The y rotation stays fixed at
 * -180.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_Clock : MonoBehaviour {
    void Update () {
		if(!GM_Adventure.instance)
		{
			return;
		}
    	transform.localEulerAngles = new Vector3(0, -180, 360f * GM_Adventure.instance.dayTime);
    }
}
