/*
 * While the holder reloads, tilts the parent toward rot and spins this transform about its local X
 * axis, pulling the holdable back slightly. Near the end of the reload it eases both rotations and
 * the offset back to rest.
 */
using UnityEngine;

public class ReloadRotation : MonoBehaviour {
	private Holdable holdable;

	private Transform parent;

	public Vector3 rot = new Vector3(0f, 0f, -25f);

	public float speed;

	private void Start() {
		holdable = GetComponentInParent<Holdable>();
		parent = base.transform.parent;
	}

	private void LateUpdate() {
		// Progress at or below 0.03 does not count, so the first moment of a reload is skipped.
		bool doRot = holdable.holder.data.isReloading && holdable.holder.data.reloadingProgress > 0.03f;
		// After the flip on the next line, f is 1 until progress reaches 0.9, then falls to 0 at
		// 1; at 0.95 it is 0.5.
		float f = Mathf.InverseLerp(0.9f, 1f, holdable.holder.data.reloadingProgress);
		f = 1f - f;
		if (doRot) {
			parent.localEulerAngles = Vector3.Lerp(parent.localEulerAngles, Vector3.Lerp(Vector3.zero, rot, f), Time.deltaTime * 15f);
			base.transform.Rotate(Vector3.right * speed * f * Time.deltaTime, Space.Self);
			holdable.offset = base.transform.forward * -0.1f * f;
		}
		// In the last tenth of a reload, f drops below 0.99 and the return to identity speeds up
		// as f falls, for example rate 35 × 0.5 at progress 0.95.
		if (!doRot || f < 0.99f) {
			holdable.offset = base.transform.forward * 0f;
			base.transform.localRotation = Quaternion.Lerp(base.transform.localRotation, Quaternion.identity, Time.deltaTime * 35f * (1f - f));
			parent.localRotation = Quaternion.Lerp(parent.localRotation, Quaternion.identity, Time.deltaTime * 35f * (1f - f));
		}
	}
}
