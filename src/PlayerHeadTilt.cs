/*
 * Each frame pushes the local player's velocity, taken into camera space, into a rotation spring:
 * forward speed tilts about x and sideways speed tilts about z.
 */
using UnityEngine;

public class PlayerHeadTilt : MonoBehaviour
{
	public RotationSpring rotSpring;
	public float amount = 1;
	void Start()
	{

	}

	void Update()
	{
		if (Player.localplayer)
		{
			var lv = Player.localplayer.refs.rig.velocity;
			lv = ActiveCamera.instance.transform.InverseTransformDirection(lv);
			Vector3 localTilt = new Vector3(lv.z, 0, -lv.x);
			rotSpring.AddForce(localTilt * amount);
		}
	}
}
