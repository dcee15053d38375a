using TMPro;
using UnityEngine;

public class UI_Interact : MonoBehaviour
{
    private CanvasGroup gr;

    void Start()
    {
        gr = GetComponentInChildren<CanvasGroup>();
    }

    /// <summary>
    /// Fades the prompt in while something interactible is being looked at.
    /// </summary>
    void Update()
    {
        if (Interact.instance.lookedAtInteractible != null)
        {
            gr.alpha = Mathf.Lerp(gr.alpha, 1, Time.deltaTime * 10f);
        }
        else
        {
            gr.alpha = Mathf.Lerp(gr.alpha, 0, Time.deltaTime * 10f);
        }
    }
}
