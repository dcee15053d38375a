/*
 * Builds a visible copy of a source rig that follows the source's motion. Start clones the source
 * under the same parent and points each cloned RigFollowerObject at its same-named source bone. It
 * then hides the source by disabling its first child, renderers and colliders, and hands the
 * clone's colliders to the Player. LateUpdate makes each follower copy its source bone.
 */
using System;
using UnityEngine;

public class RigFollower : MonoBehaviour {
	public GameObject sourceRig;

	private GameObject spawnedRig;

	public RigFollowerObject[] followerObjects;

	private void Start() {
		spawnedRig = UnityEngine.Object.Instantiate(sourceRig, sourceRig.transform.position, sourceRig.transform.rotation, sourceRig.transform.parent);
		RigFollowerObject[] followers = sourceRig.GetComponentsInChildren<RigFollowerObject>();
		followerObjects = spawnedRig.GetComponentsInChildren<RigFollowerObject>();
		for (int i = 0; i < followerObjects.Length; i++) {
			followerObjects[i].FindMirror(followers);
		}
		sourceRig.transform.GetChild(0).gameObject.SetActive(value: false);
		Renderer[] renderers = sourceRig.GetComponentsInChildren<Renderer>(includeInactive: true);
		for (int j = 0; j < renderers.Length; j++) {
			renderers[j].enabled = false;
		}
		Collider[] colliders = sourceRig.GetComponentsInChildren<Collider>(includeInactive: true);
		for (int k = 0; k < colliders.Length; k++) {
			colliders[k].enabled = false;
		}
		// The source colliders were just disabled, so the Player must use the clone's colliders
		// instead.
		GetComponentInParent<Player>().SetColliders(spawnedRig.GetComponentsInChildren<Collider>());
	}

	private void LateUpdate() {
		for (int i = 0; i < followerObjects.Length; i++) {
			followerObjects[i].DoLateUpdate();
		}
	}
}
