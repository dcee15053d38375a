/*
 * On every projectile hit, instantiates each configured prefab at the impact point, facing along
 * the surface normal, and configures it with the shot's owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile_Spawn : MonoBehaviour
{
	public List<ProjectileSpawn> spawns;

	private void Awake()
	{
		GetComponent<Projectile>().hitAction += Hit;
	}

	private void Hit(ProjectileHitData hit)
	{
		for (int i = 0; i < spawns.Count; i++)
		{
			spawns[i].DoSpawn(hit);
		}
	}
}
[System.Serializable]
public class ProjectileSpawn
{
	public GameObject toSpawn;

	public GameObject DoSpawn(ProjectileHitData hit)
	{

		// Facing the normal makes the spawned object point out of the hit surface.
		var obj = GameObject.Instantiate(toSpawn, hit.point, Quaternion.LookRotation(hit.normal));

		SpawnedObject.ConfigureNewObject(obj, hit.owner);
		return obj;


	}

}
