/*
 * Plays every child particle system on each Gun shot, looking the children up again each time.
 */
using UnityEngine;

public class Gun_Particles : MonoBehaviour
{
    private void Awake()
    {
        base.GetComponentInParent<Gun>().shootAction += Shoot;
    }

    private void Shoot()
    {
        foreach (ParticleSystem particleSystem in base.GetComponentsInChildren<ParticleSystem>())
        {
            particleSystem.Play();
        }
    }
}
