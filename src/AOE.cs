using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Area effect (explosion, kick). Each frame it overlaps a sphere of the Radius component's radius
/// times radiusMultiplier and reports every damagable (or loose collider) once, through its
/// nearest collider. The effect falls from 1 at the centre to 0 at the Radius component's radius.
/// </summary>
public class AOE : MonoBehaviour
{
    public Action<AOEHitData> hitColliderAction;

    public float radiusMultiplier = 1f;

    private Radius radius;

    private HashSet<UnityEngine.Object> alreadyHit = new HashSet<UnityEngine.Object>();

    private void Awake()
    {
        radius = GetComponent<Radius>();
    }

    private void Update()
    {
        Vector3 center = transform.position;
        float fullRadius = radius.GetRadius();
        Dictionary<UnityEngine.Object, AOEHitData> hits = new Dictionary<UnityEngine.Object, AOEHitData>();
        foreach (Collider col in Physics.OverlapSphere(center, fullRadius * radiusMultiplier))
        {
            Damagable damagable = col.GetComponentInParent<Damagable>();
            UnityEngine.Object key = damagable ? damagable : col;
            float distance = Vector3.Distance(center, col.ClosestPoint(center));
            if (alreadyHit.Contains(key) || (hits.TryGetValue(key, out AOEHitData closer) && closer.distance <= distance))
            {
                continue;
            }
            Transform target = damagable ? damagable.transform : col.transform;
            hits[key] = new AOEHitData
            {
                col = col,
                rig = col.attachedRigidbody,
                transform = target,
                player = col.GetComponentInParent<Player>(),
                damagable = damagable,
                direction = (target.position - center).normalized,
                distance = distance,
                distanceEffectMultiplier = Mathf.Clamp01(1f - distance / fullRadius)
            };
        }
        foreach (KeyValuePair<UnityEngine.Object, AOEHitData> hit in hits)
        {
            alreadyHit.Add(hit.Key);
            hitColliderAction?.Invoke(hit.Value);
        }
    }
}
