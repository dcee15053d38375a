/*
 * On each Gun shot, plays the listed effects at this transform's position and forward through
 * Gamefeel, then restarts the child particle systems cached once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gun_Gamefeel : MonoBehaviour
{
    public List<GameFeelEffect> effects = new List<GameFeelEffect>();

    private ParticleSystem[] particleSystems;

    private void Awake()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
        GetComponentInParent<Gun>().shootAction += Shoot;
    }

    private void Shoot()
    {
        Gamefeel.instance.PlayEffects(effects, transform.position, transform.forward);

        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }
    }
}
