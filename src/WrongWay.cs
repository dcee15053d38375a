/*
 * Trigger that shows the "WrongWay" splash when the horse the local player is seated on enters it
 * facing away from this object's forward. The horse is found on the collider's root.
 */
using UnityEngine;

public class WrongWay : MonoBehaviour {
	private void OnTriggerEnter(Collider other)
	{
		if (Player.localplayer.data.currentSeat == null)
		{
			return;
		}
		if (!other.transform.root.GetComponent<Horse>())
		{
			return;
		}
		if (Player.localplayer.data.currentSeat.horse != other.transform.root.GetComponent<Horse>())
		{
			return;
		}

		// An angle above 90° means the horse's forward points partly against the trigger's
		// forward.
		if (Vector3.Angle(transform.forward, other.transform.root.forward) > 90)
		{
			TextSplash.instance.PlaySplash("WrongWay");
		}
	}
}
