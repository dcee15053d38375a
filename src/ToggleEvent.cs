/*
 * Gives other code or inspector bindings two entry points, CallOn and CallOff, which fire the
 * matching UnityEvent's listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToggleEvent : MonoBehaviour
{
    public UnityEvent onEvent;
    public UnityEvent offEvent;

    public void CallOn()
    {
        onEvent.Invoke();
    }
    
    public void CallOff()
    {
        offEvent.Invoke();
    }
}
