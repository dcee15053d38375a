/*
 * Holding-motion hub: the last instance to Awake becomes the static instance. Shoot, Throw and
 * Heal pass on to subscribed actions, and LateUpdate sums child offsets that the getters return.
 */
using UnityEngine;

public class HoldingMotion : MonoBehaviour
{
    internal static HoldingMotion instance;
    private void Awake()
    {
        instance = this;
    }
    private Vector3 offsetPos;
    private Vector3 offsetRot;
    public System.Action shootAction;
    internal System.Action throwAction;
    internal System.Action healAction;

    public void Shoot()
    {
        shootAction?.Invoke();
    }

    public void LateUpdate()
    {
        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;
        // Sums localPosition and localEulerAngles of every grandchild; Euler angles read from 0 to
        // 360, so a tilt of -10 degrees adds 350.
        for (int i = 0; i < transform.childCount; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                var child = transform.GetChild(i).GetChild(j);
                pos += child.localPosition;
                rot += child.localEulerAngles;
            }
        }
        offsetPos = pos;
        offsetRot = rot;
    }

    internal void Heal()
    {
        healAction?.Invoke();
    }

    internal Vector3 GetOffsetPos()
    {
        return offsetPos;
    }

    internal Vector3 GetOffsetRot()
    {
        return offsetRot;
    }

    internal void Throw()
    {
        throwAction?.Invoke();
    }
}
