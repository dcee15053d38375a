/*
 * Poses a ragdoll to match a target's rig and pushes it from an impact point, then applies team
 * colors and an armor index to it. Each child Rigidbody is paired with the target's
 * RigFollowerObject of the same GameObject name, and bones with no match are left where they are.
 */
using Sirenix.Utilities;
using UnityEngine;

internal class RagdollHandler : MonoBehaviour {
	public void Init(GameObject target, Vector3 force, Vector3 point, int c1, int c2, int armorIndex) {
		Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>();
		RigFollowerObject[] followers = target.GetComponentsInChildren<RigFollowerObject>();
		for (int i = 0; i < rigs.Length; i++) {
			Transform mirror = null;
			for (int j = 0; j < followers.Length; j++) {
				if (rigs[i].gameObject.name == followers[j].gameObject.name) {
					mirror = followers[j].transform;
					break;
				}
			}
			if (mirror) {
				rigs[i].transform.position = mirror.position;
				rigs[i].transform.rotation = mirror.rotation;
				float dist = Vector3.Distance(rigs[i].transform.position, point);
				// The push fades with distance from the point: 0.1 or closer gives 1, 0.3 gives
				// 0.5, and 0.5 or farther gives 0, so only bones near the hit move.
				float f = Mathf.InverseLerp(0.5f, 0.1f, dist);
				rigs[i].AddForce(force * 150f * f, ForceMode.VelocityChange);
			}
		}
		// Passing true includes inactive children, so hidden colorable parts are colored too.
		GetComponentsInChildren<Landfall.TeamColorable>(true).ForEach(delegate(Landfall.TeamColorable colorable) {
			colorable.SetColor(c1, c2);
		});
		GetComponentsInChildren<KnightVisuals>().ForEach(delegate(KnightVisuals visuals) {
			visuals.SetArmorIndex(armorIndex);
		});
	}
}
