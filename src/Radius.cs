/*
 * Scales a sphere radius by the object's x scale, draws the sphere when selected, and picks random
 * points across several spheres, choosing each with odds proportional to its scaled radius.
 */
using UnityEngine;

public class Radius : MonoBehaviour
{
    public float radius;

    public float GetRadius()
    {
        return radius * transform.localScale.x;
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, radius * transform.localScale.x);
    }

    internal static Vector3 GetRandomPointInRadiusArray(Radius[] radius)
    {
        float totalRadius = 0f;

        for (int i = 0; i < radius.Length; i++)
        {
            totalRadius += radius[i].GetRadius();
        }

        float percentage = Random.Range(0f, totalRadius);
        int randomObjectIndex = 0;

        for (int i = 0; i < radius.Length; i++)
        {
            // Subtracting each radius in turn walks the running total; with radii 1 and 3 and a
            // roll of 2.5, index 1 is chosen.
            percentage -= radius[i].GetRadius();

            if (percentage <= 0f)
            {
                randomObjectIndex = i;
                break;
            }
        }

        return radius[randomObjectIndex].transform.position + radius[randomObjectIndex].GetRadius()*Random.insideUnitSphere;
    }
}
