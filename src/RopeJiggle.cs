/*
 * Makes a chain of bones jiggle on RotationSpringInstance springs as the object moves and turns.
 * Start records each bone's position and facing relative to its parent and then unparents it, so
 * the springs rotate bones in world space. Each LateUpdate puts every bone back at its
 * parent-relative spot, rescales it, sets the spring's target directions and steps the spring.
 * From the fourth frame on, it also adds a twist from turning and a push from movement. OnDestroy
 * removes the detached bones, which no longer die with this object.
 */
using System;
using UnityEngine;

public class RopeJiggle : MonoBehaviour {
	[Serializable]
	public class RopeBone {
		public Transform bone;

		public Transform parent;

		public RotationSpringInstance spring;

		internal Vector3 localPos;

		internal Vector3 targetForward;

		internal Vector3 targetUp;

		public float scale;
	}

	public RopeBone[] bones;

	private Vector3 lastPos;

	private Vector3 lastForward;

	private int frames;

	private void Start() {
		for (int i = 0; i < bones.Length; i++) {
			bones[i].localPos = bones[i].parent.InverseTransformPoint(bones[i].bone.position);
			bones[i].targetForward = bones[i].parent.InverseTransformDirection(bones[i].bone.forward);
			bones[i].targetUp = bones[i].parent.InverseTransformDirection(bones[i].bone.up);
			bones[i].spring.directionsRelativeToParent = false;
			bones[i].bone.SetParent(null);
			bones[i].scale = bones[i].bone.localScale.x;
		}
	}

	private void LateUpdate() {
		// During frames 0 and 1 the bones snap to their rest rotation, because lastPos and
		// lastForward do not yet hold real values.
		if (frames < 2) {
			for (int j = 0; j < bones.Length; j++) {
				bones[j].bone.position = bones[j].parent.TransformPoint(bones[j].localPos);
				bones[j].bone.rotation = Quaternion.LookRotation(bones[j].parent.TransformDirection(bones[j].targetForward), bones[j].parent.TransformDirection(bones[j].targetUp));
			}
		}
		// This axis is scaled by the turn angle in degrees; a 10° turn gives magnitude 10, and the
		// bones rotate by −12° about it.
		Vector3 side = Vector3.Cross(base.transform.forward, lastForward).normalized * Vector3.Angle(base.transform.forward, lastForward);
		for (int i = 0; i < bones.Length; i++) {
			if (frames > 2) {
				bones[i].bone.Rotate(side * -1.2f, Space.World);
			}
			// Bones are unparented and no longer inherit scale, so their scale is rebuilt from the
			// first bone's grandparent scale × 4.
			bones[i].bone.localScale = bones[i].scale * bones[0].parent.parent.transform.localScale * 4f;
			bones[i].bone.transform.position = bones[i].parent.TransformPoint(bones[i].localPos);
			bones[i].spring.SetDirections(bones[i].parent.TransformDirection(bones[i].targetForward), bones[i].parent.TransformDirection(bones[i].targetUp));
			bones[i].spring.DoUpdate(bones[i].bone);
			if (frames > 2) {
				// The force is the frame's displacement × 100, applied against the movement at a
				// point 2 units above this object.
				bones[i].spring.AddForce_World(bones[i].bone, (lastPos - base.transform.position) * 100f, base.transform.position + base.transform.up * 2f, 0f);
			}
		}
		lastPos = base.transform.position;
		lastForward = base.transform.forward;
		frames++;
	}

	private void OnDestroy() {
		if (base.gameObject)
		for (int i = 0; i < bones.Length; i++) {
			if (bones[i] != null && bones[i].bone != null) {
				Destroy(bones[i].bone.gameObject);
			}
		}
	}
}
