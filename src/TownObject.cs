/*
 * Switches an object between a night-on and a night-off set of event listeners. Outside objects
 * start with nightOff, and inside objects are always held at nightOn.
 */
using UnityEngine;
using UnityEngine.Events;

public class TownObject : MonoBehaviour
{
    public UnityEvent nightOn;
    public UnityEvent nightOff;
    public bool inside;

    private void Start()
    {
        if (!inside)
        {
            ToggleNight(false);
        }
        else
        {
            ToggleNight(true);
        }
    }

    private void Update()
    {
    }

    internal void ToggleNight(bool nightObjectsOn)
    {
        // inside overrides the argument, so an inside object never fires nightOff.
        if (nightObjectsOn || inside)
        {
            nightOn.Invoke();
        }
        else
        {
            nightOff.Invoke();
        }
    }
}
