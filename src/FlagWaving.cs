/*
 * Each frame, sets every bone's rotation to amount scaled by the curve. The curve is sampled at a
 * phase that advances with time and shifts by offset for each bone index, so a wave runs along the
 * chain.
 */
using UnityEngine;

public class FlagWaving : MonoBehaviour
{
    public Transform[] bones;
    public AnimationCurve curve;
    public Vector3 amount;
    public float offset;
    public float speed;


    private void Start()
    {
       
    }
    private void Update()
    {
        for (int i = 0; i < bones.Length; i++)
        {
            // The modulo wraps the phase into the curve's 0..1 range. For example, a
            // time-times-speed value of 2.3 with offset 0.1 gives bone 2 a phase of 0.5.
            bones[i].transform.localEulerAngles = amount * curve.Evaluate((Time.time * speed + offset * i) % 1);
        }

        

    }

}
