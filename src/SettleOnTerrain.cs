/*
 * Drops this object onto the ground below it with a raycast that starts upAmount above it. On
 * sloped ground it tilts the object to match the slope, otherwise it keeps it upright. It then
 * lifts the object by moveUp along its new up.
 */
using UnityEngine;

public class SettleOnTerrain : MonoBehaviour {
	public float upAmount = 5f;

	public float moveUp;

	public bool active = true;

	public void DoSettleOnTerrain() {
		if (!active) {
			return;
		}
		SettleOnTerrain[] parents = GetComponentsInParent<SettleOnTerrain>();
		// The results include this component, so a count above 1 means an ancestor also settles.
		// Only the outermost one runs.
		if (parents.Length > 1) {
			return;
		}
		RaycastHit hit = PhysicsFunctions.GetGroundPosRaycast(base.transform.position + Vector3.up * upAmount);
		if (hit.transform) {
			base.transform.position = hit.point;
			if (hit.normal != Vector3.up) {
				// Crossing right with the normal gives a forward that lies on the slope and keeps
				// the current heading.
				Vector3 newForward = Vector3.Cross(base.transform.right, hit.normal);
				base.transform.rotation = Quaternion.LookRotation(newForward, hit.normal);
			}
			else {
				Vector3 flatForward = base.transform.forward;
				flatForward.y = 0f;
				base.transform.rotation = Quaternion.LookRotation(flatForward, Vector3.up);
			}
			base.transform.position += base.transform.up * moveUp;
		}
	}
}
