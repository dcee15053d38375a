/*
 * Turns each collider hit reported by the AOE component on this object into damage through
 * Call_TakeDamage. The damage is scaled once at Start by the object's x scale and again on each
 * hit by distance falloff, and it is applied only where the SpawnedObject reports IsMine.
 */
using UnityEngine;

public class AOE_DMG : MonoBehaviour
{
    public float damage = 25f;
    [Range(0,1)]
    public float scaling = 1;
    public CauseOfDeathType damageType = CauseOfDeathType.BOMB;
    SpawnedObject spawned;

    private void Awake()
    {
        GetComponent<AOE>().hitColliderAction += Hit;
    }
    private void Start()
    {
        // Lerp by scaling blends the unscaled value with the fully scaled one: damage 25 at x
        // scale 2 with scaling 0.5 gives Lerp(25, 50, 0.5) = 37.5.
        damage = Mathf.Lerp(damage, damage * transform.localScale.x, scaling);
    }
    private void Hit(AOEHitData hit)
    {
        if (!spawned)
        {
            spawned = GetComponent<SpawnedObject>();
        }
        if (!spawned.IsMine)
            return;
        if (hit.damagable)
        {
            // The push vector uses the same falloff and damage, so a closer hit both hurts more
            // and pushes harder.
            hit.damagable.Call_TakeDamage(new DamageData(hit.distanceEffectMultiplier * damage, hit.direction * hit.distanceEffectMultiplier * damage, hit.col.transform.position, spawned.GetOwnerID(), damageType));
        }
    }
}
