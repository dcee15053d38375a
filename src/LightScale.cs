/*
 * Scales a child light's range every frame by the object's x scale: range 5 at scale 2 gives 10.
 */
using UnityEngine;

public class LightScale : MonoBehaviour
{
    Light light;
    float startSize;
    void Start()
    {
        light = GetComponentInChildren<Light>();
        startSize = light.range;
    }

    void Update()
    {
        light.range = startSize * transform.localScale.x;
    }
}
