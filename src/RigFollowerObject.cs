/*
 * Copies a target bone's local pose each frame and adds position and rotation offsets that decay
 * over time. AddForce adds these offsets to make a visible knock.
 */
using UnityEngine;

public class RigFollowerObject : MonoBehaviour {
	public Transform target;

	private Vector3 posOffset = default(Vector3);

	private Vector3 rotOffset = default(Vector3);

	internal Collider col;

	private void Start() {
	}

	internal void DoLateUpdate() {
		base.transform.localPosition = target.localPosition;
		// The offset is added in world space after the local copy. It decays by a factor of
		// 5×deltaTime each frame, about 8% per frame at 60 fps.
		base.transform.position += posOffset;
		base.transform.localRotation = target.localRotation;
		base.transform.Rotate(rotOffset, Space.World);
		posOffset = Vector3.Lerp(posOffset, Vector3.zero, Time.deltaTime * 5f);
		rotOffset = Vector3.Lerp(rotOffset, Vector3.zero, Time.deltaTime * 5f);
	}

	/// <summary>
	/// Takes the first source with the same name. If none matches, target keeps its current value.
	/// </summary>
	internal void FindMirror(RigFollowerObject[] sourceObjects) {
		for (int i = 0; i < sourceObjects.Length; i++) {
			if (sourceObjects[i].transform.name == base.transform.name) {
				target = sourceObjects[i].transform;
				break;
			}
		}
	}

	/// <summary>
	/// col must be assigned before this is called. A force of (100,0,0) moves the position offset
	/// by (0.15,0,0).
	/// </summary>
	internal void AddForce(Vector3 force) {
		posOffset += force * 0.0015f;
		Vector3 side = Vector3.Cross(force, col.transform.position + base.transform.forward - base.transform.position).normalized * force.magnitude;
		// The rotation kick replaces the earlier one, while the position offset adds up.
		rotOffset = side * -0.4f;
	}
}
