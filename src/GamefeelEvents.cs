/*
 * Subscribes to the parent Gamefeel's shootAction and, on each shot, calls every shoot event whose
 * power threshold the shot power exceeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamefeelEvents : MonoBehaviour
{
    public List<JustEvent> shootEvents = new List<JustEvent>();

    public List<float> powerLevels = new List<float>();

    private void Awake()
    {
        GetComponentInParent<Gamefeel>().shootAction += Shoot;
    }

    private void Shoot(float power)
    {
        // shootEvents is indexed by powerLevels positions, so it needs at least as many entries.
        for (int i = powerLevels.Count - 1; i >= 0; i--)
        {
            if (power > powerLevels[i])
            {
                shootEvents[i].CallEvent();
            }
        }
    }
}
