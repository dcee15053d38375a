/*
 * Reacts only to changes in the doot flag, checked each LateUpdate. A change from false to true
 * starts a looping sound that follows dootFollowTransform and keeps its handle; a change from true
 * to false stops that handle with a value of 0.1.
 */
using UnityEngine;

public class DootManager : MonoBehaviour
{
    public Transform dootFollowTransform;
    public SFX_Instance dootLoop;
    public SFX_Instance dootEnd;

    public bool doot;

    bool dootLastFrame;

    SFX_Player.SoundEffectHandle loopHandle;
    void LateUpdate()
    {
        if (dootLastFrame)
        {
            if (!doot)
            {
                EndDoot();

            }
        }
        else
        {
            if (doot)
            {
                BeginDoot();
            }
        }

        // Stored after the comparison so the next frame can detect a change.
        dootLastFrame = doot;
    }

    void BeginDoot()
    {
        Debug.Log("Begin DOOT");
        loopHandle = SFX_Player.instance.PlaySFX(dootLoop, dootFollowTransform.position, dootFollowTransform);
    }
    void EndDoot()
    {

        SFX_Player.StopPlaying(loopHandle, 0.1f);
        Debug.Log("End DOOT");
    }
}
