/*
 * Pushes each damageable the AOE hits, either along the hit direction or along this object's
 * forward axis. Force is scaled by x scale at Start and by distance falloff per hit, and only the
 * locally owned instance applies it.
 */
using UnityEngine;

public class AOE_Knockback : MonoBehaviour
{
    SpawnedObject spawned;
    public float force = 500;
    [Range(0, 1)]
    public float scaling = 1;
    public enum ForceDir
    {
        Out,
        Forward
    }
    public ForceDir forceDir;
    private void Awake()
    {
        GetComponent<AOE>().hitColliderAction += Hit;
    }
    private void Start()
    {
        // With scaling 1 the force follows the x scale fully, so a force of 500 at scale 1.5
        // becomes 750.
        force = Mathf.Lerp(force, force * transform.localScale.x, scaling);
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
            Vector3 dir = hit.direction;
            if(forceDir == ForceDir.Forward)
            {
                dir = transform.forward;
            }
            hit.damagable.Call_TakeForce(dir * force * hit.distanceEffectMultiplier);
        }
    }
}
