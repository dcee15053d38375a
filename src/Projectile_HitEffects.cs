/*
 * Spawns one of three effect lists when its projectile hits, chosen by the projectile's damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile_HitEffects : MonoBehaviour
{
	public List<ProjectileSpawn> spawns_small;

	public List<ProjectileSpawn> spawns;

	public List<ProjectileSpawn> spawns_big;

	private Projectile proj;

	private void Awake()
	{
		proj = GetComponent<Projectile>();
		proj.hitAction += Hit;
	}

	private void Hit(ProjectileHitData hit)
	{
		// Damage above 70 picks big, above 45 normal, else small; exactly 70 counts as normal and
		// exactly 45 as small.
		if (proj.damage > 70f)
		{
			for (int i = 0; i < spawns_big.Count; i++)
			{
				spawns_big[i].DoSpawn(hit);
			}
		}
		else if (proj.damage > 45f)
		{
			for (int i = 0; i < spawns.Count; i++)
			{
				spawns[i].DoSpawn(hit);
			}
		}
		else
		{
			for (int i = 0; i < spawns_small.Count; i++)
			{
				spawns_small[i].DoSpawn(hit);
			}
		}
	}
}
