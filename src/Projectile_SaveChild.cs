using UnityEngine;

public class Projectile_SaveChild : MonoBehaviour
{
	void Start()
	{
		var proj = GetComponentInParent<Projectile>();
		proj.dieAction += Hit;
	}

	private void Hit(ProjectileHitData obj)
	{
		transform.SetParent(null);
		gameObject.AddComponent<RemoveAfterSeconds>();
	}
}
