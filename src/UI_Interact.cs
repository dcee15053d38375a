/*
 * Fades the interaction prompt in while Interact.instance reports a looked-at interactible and out
 * otherwise. Alpha eases by 10 × deltaTime of the gap each frame.
 */
using TMPro;
using UnityEngine;

public class UI_Interact : MonoBehaviour
{
    private CanvasGroup group;

    void Start()
    {
        group = GetComponentInChildren<CanvasGroup>();
    }

    void Update()
    {
        // No null check here, so an Interact instance must exist before the first Update.
        if (Interact.instance.lookedAtInteractible != null)
        {
            group.alpha = Mathf.Lerp(group.alpha, 1, Time.deltaTime * 10f);
        }
        else
        {
            group.alpha = Mathf.Lerp(group.alpha, 0, Time.deltaTime * 10f);
        }
    }
}
