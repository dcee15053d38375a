/*
 * At Start, gives this object's Collider to the nearest RigFollowerObject found on this object or
 * its parents.
 */
using UnityEngine;

public class BodyPartCollider : MonoBehaviour
{
    private void Start()
    {
        GetComponentInParent<RigFollowerObject>().col = GetComponent<Collider>();
    }
}
