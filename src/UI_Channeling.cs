/*
 * Fades in a panel with the local player's channel progress and action name while that player is
 * channeling or being channelled, and fades it out otherwise. Start replaces the inspector
 * references with the first matching children.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

public class UI_Channeling : MonoBehaviour
{
    private CanvasGroup group;
    public TextMeshProUGUI textObj;
    public ProceduralImage fill;

    void Start()
    {
        group = GetComponent<CanvasGroup>();
        fill = GetComponentInChildren<ProceduralImage>();
        textObj = GetComponentInChildren<TextMeshProUGUI>();
    }

    void Update()
    {
        if (!Player.localplayer)
        {
            return;
        }

        if (Player.localplayer.data.isChanneling || Player.localplayer.data.beingChannelled)
        {
            // Alpha moves 5 × deltaTime of the remaining gap each frame, about 0.08 at 60 fps.
            group.alpha = Mathf.Lerp(group.alpha, 1, Time.deltaTime * 5f);
            fill.fillAmount = Player.localplayer.data.channelProgress;
            textObj.text = Player.localplayer.data.channelActionName;
        }
        else
        {
            // The fill and text keep their last values while the panel fades out.
            group.alpha = Mathf.Lerp(group.alpha, 0, Time.deltaTime * 5f);
        }
    }
}
