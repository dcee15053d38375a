/*
 * Springs this object back toward its starting local position, measured through the parent so it
 * follows the parent. AddForce adds straight to the velocity as an impulse.
 */
using UnityEngine;

public class PositionSpring : MonoBehaviour
{
	public bool useTimeScale = true;
	public float spring = 15;
	public float damper = 15;
	private Vector3 targetPos;
	private Vector3 vel;
	void Start()
	{
		targetPos = transform.localPosition;
	}

	void Update()
	{
		var toTarget = (transform.parent.TransformPoint(targetPos) - transform.position);
		vel = FRILerp.Lerp(vel, (toTarget) * spring, damper, true);
		transform.position += vel * Time.deltaTime;
	}

	internal void AddForce(Vector3 force)
	{
		vel += force;
	}
}
