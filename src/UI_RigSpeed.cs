/*
 * Each frame, shows the parent Rigidbody's speed as "SPEED: n", with n rounded to whole units per
 * second.
 */
using TMPro;
using UnityEngine;

public class UI_RigSpeed : MonoBehaviour {
	private TextMeshProUGUI text;
	private Rigidbody rig;

	private void Start()
	{
		rig = GetComponentInParent<Rigidbody>();
		// GetComponentInParent also checks this object first.
		text = GetComponentInParent<TextMeshProUGUI>();
	}

	void Update () {
		text.text = "SPEED: " + rig.velocity.magnitude.ToString("F0");
	}
}
