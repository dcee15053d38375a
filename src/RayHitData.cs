/*
 * Plain holder for one ray hit's point, normal, transform, rigidbody and collider.
 */
using UnityEngine;

public class RayHitData
{
	public Vector3 hitPoint;

	public Vector3 hitNormal;

	public Transform hitTransform;

	public Rigidbody hitRig;

	public Collider hitCol;
}
