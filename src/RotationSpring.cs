using System;
using UnityEngine;

/// <summary>
/// Springs this transform back to its rest rotation. AddForce kicks it around its own axes.
/// </summary>
public class RotationSpring : MonoBehaviour
{
	public RotationSpringInstance spring = new RotationSpringInstance();

	private void Start()
	{
		// The rest pose, in the parent's space.
		spring.SetDirections(transform.localRotation * Vector3.forward, transform.localRotation * Vector3.up);
	}

	private void Update()
	{
		spring.DoUpdate(transform);
	}

	public void AddForce(Vector3 force)
	{
		spring.angularVelocity += transform.TransformDirection(force);
	}
}

/// <summary>
/// Angular spring turning a transform toward a forward and up direction. The velocity is a world
/// axis whose length is degrees per second.
/// </summary>
[Serializable]
public class RotationSpringInstance
{
	public float spring = 15f;

	public float damper = 15f;

	/// <summary>
	/// True: SetDirections takes directions in the parent's space. False: in world space.
	/// </summary>
	public bool directionsRelativeToParent = true;

	internal Vector3 angularVelocity;

	private Vector3 targetForward = Vector3.forward;

	private Vector3 targetUp = Vector3.up;

	public void SetDirections(Vector3 forward, Vector3 up)
	{
		targetForward = forward;
		targetUp = up;
	}

	public void DoUpdate(Transform target)
	{
		Vector3 forward = directionsRelativeToParent ? target.parent.TransformDirection(targetForward) : targetForward;
		Vector3 up = directionsRelativeToParent ? target.parent.TransformDirection(targetUp) : targetUp;
		// Each turn still needed is an axis whose length is the angle, as RopeJiggle measures
		// turns; the forward and the up turn count half each.
		Vector3 turn = (Vector3.Cross(target.forward, forward).normalized * Vector3.Angle(target.forward, forward) + Vector3.Cross(target.up, up).normalized * Vector3.Angle(target.up, up)) * 0.5f;
		angularVelocity = FRILerp.Lerp(angularVelocity, turn * spring, damper);
		target.Rotate(angularVelocity * Time.deltaTime, Space.World);
	}

	/// <summary>
	/// Turns the target as if it hung from point: it swings along the force. The last argument is
	/// not used (its only caller passes 0).
	/// </summary>
	public void AddForce_World(Transform target, Vector3 force, Vector3 point, float unused)
	{
		angularVelocity += Vector3.Cross(target.position - point, force);
	}
}
