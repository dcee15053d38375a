/*
 * Invokes hitEvent when the AOE reports a hit, at most once per 0.1 seconds however many colliders
 * are hit in that window.
 */
using UnityEngine;
using UnityEngine.Events;

public class AOE_Feedback : MonoBehaviour
{
    float lastTime;
    float cd = 0.1f;

    public UnityEvent hitEvent;
    private void Start()
    {
        GetComponent<AOE>().hitColliderAction += Hit;
    }

    private void Hit(AOEHitData hit)
    {
        if (Time.time < lastTime + cd)
            return;
        hitEvent.Invoke();
        lastTime = Time.time;
    }
}
