/*
 * Go checks every Terrain in the scene. It converts the building's position into that terrain's
 * heightmap cells, reads only the block of samples that covers the circle, blends each sample
 * toward the building's height and writes the block back.
 */
using UnityEngine;

/// <summary>
/// Flattens the terrain under its building to the building's base height within
/// range * rangeMultiplier, easing back to the old ground over the outer half.
/// </summary>
public class SmoothTerrainUnderBuilding : MonoBehaviour
{
    public float range = 10f;

    public float rangeMultiplier = 1f;

    public void Go()
    {
        float radius = range * rangeMultiplier;
        foreach (Terrain terrain in FindObjectsOfType<Terrain>())
        {
            TerrainData data = terrain.terrainData;
            int resolution = data.heightmapResolution;
            Vector3 local = transform.position - terrain.transform.position;
            // One cell spans size / (resolution - 1): 513 samples over 1000 units give about 1.95
            // units per cell.
            float cellX = data.size.x / (resolution - 1);
            float cellZ = data.size.z / (resolution - 1);
            int x0 = Mathf.Clamp(Mathf.FloorToInt((local.x - radius) / cellX), 0, resolution - 1);
            int x1 = Mathf.Clamp(Mathf.CeilToInt((local.x + radius) / cellX), 0, resolution - 1);
            int z0 = Mathf.Clamp(Mathf.FloorToInt((local.z - radius) / cellZ), 0, resolution - 1);
            int z1 = Mathf.Clamp(Mathf.CeilToInt((local.z + radius) / cellZ), 0, resolution - 1);
            // A terrain the circle misses clamps to one edge.
            if (x1 == x0 || z1 == z0)
            {
                continue;
            }
            float[,] heights = data.GetHeights(x0, z0, x1 - x0 + 1, z1 - z0 + 1);
            // Heights are fractions of the terrain's size.y, measured from the terrain's base.
            float target = local.y / data.size.y;
            for (int z = z0; z <= z1; z++)
            {
                for (int x = x0; x <= x1; x++)
                {
                    // Distance 7.5 with radius 10 gives weight 0.5; within 5 it is 1, and beyond
                    // 10 it is 0, which leaves the height unchanged.
                    float distance = Vector2.Distance(new Vector2(local.x, local.z), new Vector2(x * cellX, z * cellZ));
                    // GetHeights returns rows by z, then columns by x.
                    heights[z - z0, x - x0] = Mathf.Lerp(heights[z - z0, x - x0], target, Mathf.InverseLerp(radius, radius * 0.5f, distance));
                }
            }
            data.SetHeights(x0, z0, heights);
        }
    }
}
