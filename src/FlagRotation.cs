using UnityEngine;

public class FlagRotation : MonoBehaviour
{
    private Vector3 lastPos;
    private Vector3 delta;
    FlagWaving waving;
    // Start is called before the first frame update
    void Start()
    {
        waving = GetComponentInParent<FlagWaving>();
    }
    // Update is called once per frame
    void Update()
    {
        // The smoothed movement delta turns the flag toward its motion, flattened onto the
        // parent's plane, faster at higher speed.
        delta = FRILerp.Lerp(delta, transform.position - lastPos, 3, true);
        float mag = delta.magnitude;

        transform.rotation = FRILerp.Lerp(transform.rotation, Quaternion.LookRotation(Vector3.ProjectOnPlane(delta,  transform.parent.up), transform.parent.up), mag * 5);
        lastPos = transform.position;
    }
}
