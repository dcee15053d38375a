/*
 * Invokes eventToCall every frame, every physics step or after all Updates, depending on
 * updateType. The other two callbacks do nothing, so only one kind fires per instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class UpdateEvent : MonoBehaviour
{
    public UnityEvent eventToCall;
    public enum UpdateType
    {
        Update,
        FixedUpdate,
        LateUpdate
    }
    public UpdateType updateType;
    // Update is called once per frame
    void Update()
    {
        if(updateType == UpdateType.Update)
        {
            eventToCall.Invoke();
        }
    }
    private void FixedUpdate()
    {
        if (updateType == UpdateType.FixedUpdate)
        {
            eventToCall.Invoke();
        }
    }
    private void LateUpdate()
    {
        if (updateType == UpdateType.LateUpdate)
        {
            eventToCall.Invoke();
        }
    }
}
