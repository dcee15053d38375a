using UnityEngine;

/// <summary>
/// Fills its tile's heights from Perlin noise sampled at world positions, so a tile moved to a new
/// place gets that place's ground and neighbouring tiles meet.
/// </summary>
public class TerrainGenerator : MonoBehaviour
{
    public float noiseScale = 0.002f;

    /// <summary>
    /// Highest ground as a share of the terrain's height.
    /// </summary>
    public float heightScale = 0.2f;

    public void Generate()
    {
        Terrain terrain = GetComponent<Terrain>();
        TerrainData data = terrain.terrainData;
        int resolution = data.heightmapResolution;
        Vector3 origin = terrain.transform.position;
        float[,] heights = new float[resolution, resolution];
        for (int z = 0; z < resolution; z++)
        {
            for (int x = 0; x < resolution; x++)
            {
                float worldX = origin.x + x * data.size.x / (resolution - 1);
                float worldZ = origin.z + z * data.size.z / (resolution - 1);
                heights[z, x] = Mathf.PerlinNoise(worldX * noiseScale, worldZ * noiseScale) * heightScale;
            }
        }
        data.SetHeights(0, 0, heights);
    }
}
