/*
 * Passes the parent HoldingMotion's shoot, throw and heal actions on to inspector UnityEvents,
 * subscribing in Start, so a HoldingMotion must already be present in a parent by then.
 */
using UnityEngine;
using UnityEngine.Events;

public class HoldingMotionEvents : MonoBehaviour
{
    public UnityEvent shootEvent;
    public UnityEvent throwEvent;
    public UnityEvent healEvent;
    public void Shoot()
    {
        shootEvent?.Invoke();
    }
    public void Throw()
    {
        throwEvent?.Invoke();
    }
    private void Start()
    {
        GetComponentInParent<HoldingMotion>().shootAction += Shoot;
        GetComponentInParent<HoldingMotion>().throwAction += Throw;
        GetComponentInParent<HoldingMotion>().healAction += Heal;
    }

    private void Heal()
    {
        healEvent?.Invoke();
    }
}
