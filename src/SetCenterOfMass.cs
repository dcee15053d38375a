/*
 * On every physics step, sets the parent Rigidbody's center of mass to this transform's local
 * position.
 */
using UnityEngine;

public class SetCenterOfMass : MonoBehaviour {
	private Rigidbody rig;

	private void Start() {
		rig = GetComponentInParent<Rigidbody>();
	}

	private void FixedUpdate() {
		rig.centerOfMass = base.transform.localPosition;
	}
}
