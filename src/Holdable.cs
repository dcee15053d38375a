/*
 * Marks an object a Player can hold, giving the grip point and hand orientation in the object's
 * own space, with editor gizmos to show them.
 */
using UnityEngine;

public class Holdable : MonoBehaviour
{
	internal Vector3 GetHandPos()
	{
		// handPos is in hundredths of a local unit: (10, 0, 0) gives a point 0.1 units along local
		// x.
		return base.transform.TransformPoint(this.handPos * 0.01f);
	}

	internal Quaternion GetHandRot()
	{
		// Scaling by 0.01 shortens the vectors but does not turn them, so only their directions
		// shape the rotation.
		return Quaternion.LookRotation(base.transform.TransformDirection(this.handForward * 0.01f), base.transform.TransformDirection(this.handUp * 0.01f));
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(this.GetHandPos(), 0.2f);
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(this.GetHandPos(), base.transform.TransformDirection(this.handForward));
		Gizmos.color = Color.green;
		Gizmos.DrawRay(this.GetHandPos(), base.transform.TransformDirection(this.handUp).normalized);
	}

	internal Vector3 offset;

	public Player holder;

	public Vector3 handPos;

	public Vector3 handForward;

	public Vector3 handUp;
}
