/*
 * Carries one projectile impact, its point, normal, what was hit and who fired, to the
 * projectile's hit and death callbacks.
 */
using UnityEngine;

public class ProjectileHitData
{
	public Vector3 point;
	public Vector3 normal;
	public Transform transf;
	public Rigidbody rig;
	public Player player;
	public GameObject owner;

	public ProjectileHitData(Vector3 hitPoint, Vector3 hitNormal, Transform hitTransform, Rigidbody hitRig, Player hitPlayer, GameObject owner)
	{
		point = hitPoint;
		normal = hitNormal;
		transf = hitTransform;
		rig = hitRig;
		player = hitPlayer;
		this.owner = owner;
	}
}
