/*
 * Writes the inspector slider (0 to 1) into the shared time of day every frame.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class TimeOfDayDebug : MonoBehaviour
{
    [Range(0, 1)]
    public float time = 0.5f;
    
    void Update()
    {
        TimeOfDay.timeOfDay = time;
    }
}
