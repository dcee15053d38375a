/*
 * Serializable inspector settings for one game-feel effect: effectType picks the kind, and the
 * worldShake, tremble and objects fields hold the amounts, durations and ranges for their kind;
 * Gun_Gamefeel passes lists of these to Gamefeel.PlayEffects.
 */
using Landfall;
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class GameFeelEffect 
{
    public EffectType effectType = EffectType.Shake_World;
    public enum EffectType
    {
        Shake_World,
        Tremble,
        ObjectEnabler,
        UnityEvent
    }

    [Space(10)]
    public float timing;

    public UnityEvent unityEvent;

    public float worldShakeAmount = 1;
    public float worldShakeRange = 100;

    public float trembleAmount = 1;
    public float trembleDuration = 0.1f;
    public float trembleRange = 100f;

    public string objectsKey = "";
    public float objectsDuration = 0.1f;
    public float objectsRange = 30f;
}
