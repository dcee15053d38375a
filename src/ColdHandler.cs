/*
 * Tracks how long the local, active, non-ghost player stays outside a farm during a narrow
 * time-of-day window. That exposure sets the weight of a post-process volume, and once it passes
 * one second the player takes repeated freeze damage.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class ColdHandler : MonoBehaviour
{
    PostProcessVolume vol;
    float secondsInCold;
    float damageTimer;
    void Start()
    {
        vol = GetComponent<PostProcessVolume>();
    }

    private void Update()
    {
        if (!Player.localplayer)
        {
            return;
        }
        if (!Player.localplayer.data.playerActive)
        {
            return;
        }
        if (Player.localplayer.data.isGhost)
        {
            return;
        }
        // Cold only builds while TimeOfDay is strictly between 0.89 and 0.91 and the player is
        // outside a farm. Otherwise it drains five times faster than it builds.
        if (!Player.localplayer.data.inFarm && TimeOfDay.timeOfDay > 0.89f && TimeOfDay.timeOfDay < 0.91f)
        {
            secondsInCold += Time.deltaTime;
        }
        else
        {
            secondsInCold -= Time.deltaTime * 5;
        }

        // The clamp to 0..2 keeps the volume weight within 0..1. For example, 1.5 seconds of
        // exposure gives a weight of 0.75.
        secondsInCold = Mathf.Clamp(secondsInCold, 0, 2);


        vol.weight = secondsInCold / 2;

        if (vol.weight < 0.0001f)
        {
            vol.enabled = false;
        }
        else
        {
            vol.enabled = true;
        }

        // Above one second, 5 damage lands about every half second. Falling back to one second or
        // less resets the timer, so the next hit waits a full interval again.
        if (secondsInCold > 1)
        {
            if (damageTimer > 0.5f)
            {
                TextSplash.instance.PlaySplash("Cold");
                Player.localplayer.GetComponent<Damagable>().Call_TakeDamage(new DamageData(5, Vector3.zero, Vector3.zero, -1, CauseOfDeathType.FREEZE));
                damageTimer = 0;
            }

            damageTimer += Time.deltaTime;
        }
        else
        {
            damageTimer = 0;
        }


    }
}
