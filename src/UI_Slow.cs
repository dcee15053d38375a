/*
 * Shows a border image only while the local player's currentSlow is above 0. The border width
 * comes from sizeCurve evaluated at the slow amount.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

public class UI_Slow : MonoBehaviour {
    private ProceduralImage img;
    public AnimationCurve sizeCurve;

    private void Start()
    {
        img = GetComponent<ProceduralImage>();
    }

    void Update () {
    		
    	if (!Player.localplayer)
    	{
    		return;
    	}

    	if (Player.localplayer.data.currentSlow <= 0)
    	{
    		// The enabled flag is written only when it changes.
    		if (img.enabled)
    		{
    			img.enabled = false;
    		}
    	}
    	else
    	{
    		if (!img.enabled)
    		{
    			img.enabled = true;
    		}

    		img.BorderWidth = sizeCurve.Evaluate(Player.localplayer.data.currentSlow);
    	}
    }
}
