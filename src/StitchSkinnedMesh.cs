/*
 * Go makes this SkinnedMeshRenderer use target's root bone and bone array, so it deforms with
 * target's skeleton.
 */
using UnityEngine;

public class StitchSkinnedMesh : MonoBehaviour {
	public SkinnedMeshRenderer target;

	private void Go() {
		SkinnedMeshRenderer skin = GetComponent<SkinnedMeshRenderer>();
		skin.rootBone = target.rootBone;
		skin.bones = target.bones;
	}
}
