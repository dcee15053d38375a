/*
 * Lets this child outlive its projectile: when the projectile dies, the child detaches and removes
 * itself after five seconds.
 */
using UnityEngine;

public class Projectile_SaveChild : MonoBehaviour
{
	void Start()
	{
		var proj = GetComponentInParent<Projectile>();
		proj.dieAction += Hit;
	}

	private void Hit(ProjectileHitData hit)
	{
		transform.SetParent(null);
		gameObject.AddComponent<RemoveAfterSeconds>();
	}
}
