/*
 * Holds one area-effect hit: the target's components, hit direction, distance and distance-scaled
 * multiplier.
 */
using UnityEngine;

public class AOEHitData
{
	public Player player;

	public Damagable damagable;

	public Transform transform;

	public Rigidbody rig;

	public Collider col;

	public Vector3 direction;

	public float distance;

	public float distanceEffectMultiplier;
}
