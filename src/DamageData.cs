/*
 * Carries one hit's amount, impulse, position, attacker view ID and cause between Damagable and
 * its listeners.
 */
using UnityEngine;

public class DamageData
{
	public float damage;

	public Vector3 force;

	public Vector3 position;

	public int dmgOwner;

	public CauseOfDeathType damageType;

	public DamageData(float damage, Vector3 force, Vector3 position, int dmgOwner, CauseOfDeathType damageType)
	{
		this.damage = damage;
		this.force = force;
		this.position = position;
		this.dmgOwner = dmgOwner;
		this.damageType = damageType;
	}
}
