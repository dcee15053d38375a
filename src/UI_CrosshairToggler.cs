using UnityEngine;

/// <summary>
/// Fades the crosshair group in while the local player's gun component is enabled and out
/// otherwise. Alpha eases by 10 × deltaTime of the remaining gap each frame.
/// </summary>
public class UI_CrosshairToggler : MonoBehaviour {
    CanvasGroup group;

    void Start () {
        group = GetComponentInChildren<CanvasGroup>();
    }
    
    void Update () {
        if (!Player.localplayer)
        {
            return;
        }

        if (Player.localplayer.refs.gun.enabled)
        {
            group.alpha = Mathf.Lerp(group.alpha, 1, Time.deltaTime * 10f);
        }
        else
        {
            group.alpha = Mathf.Lerp(group.alpha, 0, Time.deltaTime * 10f);
        }
    }
}
