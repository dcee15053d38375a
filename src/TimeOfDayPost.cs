/*
 * Each frame, fades a post-processing volume by mapping the shared time of day through volCurve to
 * the volume's blend weight.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class TimeOfDayPost : MonoBehaviour
{
    private PostProcessVolume vol;
    public AnimationCurve volCurve;

    private void Start()
    {
        // Needs a PostProcessVolume on the same object.
        vol = GetComponent<PostProcessVolume>();
    }

    private void Update()
    {
        vol.weight = volCurve.Evaluate(TimeOfDay.timeOfDay);
    }
}
