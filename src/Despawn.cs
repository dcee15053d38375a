/*
 * Destroys its GameObject after timer seconds plus a random bonus chosen once at Start.
 */
using UnityEngine;

public class Despawn : MonoBehaviour
{
    public float timer = 0.5f;
    public float bonusMax;
    public float bonusMin;

    void Start()
    {
        // Float Random.Range includes both ends, so bonuses of 0 and 0 leave the base 0.5 seconds.
        timer += Random.Range(bonusMin, bonusMax);
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
