/*
 * Holds this object at a point fixed in target's local space, recorded at Start, so it follows the
 * target's movement, rotation and scale without being parented. Using LateUpdate lets this run
 * after the target has moved.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour
{
    public Transform target;
    Vector3 offset;

    void Start()
    {
        offset = target.InverseTransformPoint(transform.position);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = target.TransformPoint(offset);
    }
}
