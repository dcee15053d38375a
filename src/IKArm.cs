/*
 * Pins this arm rig to the active camera at the offset it had from cameraRot at Start. While
 * something is held, it moves the hand IK target to that item's grip point and rotation.
 */
using UnityEngine;

public class IKArm : MonoBehaviour
{
	private void Start()
	{
		this.player = base.GetComponentInParent<Player>();
		this.hold = this.player.refs.holding;
		this.startPos = this.player.refs.cameraRot.transform.InverseTransformPoint(base.transform.position);
	}

	/// <summary>
	/// Runs in LateUpdate, after every Update of the frame.
	/// </summary>
	private void LateUpdate()
	{
		// Nothing moves while the hands are empty.
		if (!this.hold.held)
		{
			return;
		}
		base.transform.position = ActiveCamera.instance.transform.TransformPoint(this.startPos);
		base.transform.rotation = ActiveCamera.instance.transform.rotation;
		this.handTarget.transform.position = this.hold.held.GetHandPos();
		this.handTarget.transform.rotation = this.hold.held.GetHandRot();
	}

	public Transform handTarget;

	public Transform elbowTarget;

	private Pl_Holding hold;

	private Player player;

	private Vector3 startPos;
}
