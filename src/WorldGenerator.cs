/*
 * Keeps a set of reusable terrain chunks placed at the positions WorldGenerator_PositionChecker
 * supplies. InitTerrains clones the first child terrain once per TerrainData, then asks the
 * position checker to place the clones. On its first call, SetChunks places every chunk; after
 * that, it moves only the chunks that left the set onto the newly required spots. Every placement
 * regenerates heights through TerrainGenerator and then copies edge heights between neighbours.
 * SmoothTowns and FixGrass run building smoothing and grass spawning across the scene.
 */
using sc.terrain.vegetationspawner;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldGenerator : MonoBehaviour
{
    /// <summary>
    /// Spacing in world units between chunk origins on the x and z grid, as used by the position
    /// checker.
    /// </summary>
    public int chunkSize = 200;
    public List<TerrainData> terrainData;
    public List<GameObject> terrainObjects;


    private int seed = 0;

    /// <summary>
    /// Initializes terrain objects based on terrain data.
    /// </summary>
    private void InitTerrains()
    {
        // Counts down so removing children does not shift indexes still to be visited, and keeps
        // child 0 as the template. DestroyImmediate removes them at once, so childCount and
        // GetChild(0) are correct before cloning.
        for (int i = transform.childCount - 1; i >= 1; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }

        // The template is active during cloning so the clones start active, then it is deactivated
        // so that only the clones remain visible.
        GameObject terrain = transform.GetChild(0).gameObject;
        terrain.SetActive(true);

        terrainObjects.Clear();
        for (int i = 0; i < terrainData.Count; i++)
        {
            // Instantiate terrain object
            GameObject terrainObject = Instantiate(terrain, transform.position, transform.rotation, transform);

            // Set terrain data
            terrainData[i].heightmapResolution = 512;
            // Together with the resolution set above, every listed TerrainData asset is given the
            // same size. The same asset goes to both the Terrain and its collider, so physics
            // matches the rendered heights.
            terrainData[i].size = new Vector3(2000, 600, 2000);
            terrainObject.GetComponentInChildren<Terrain>().terrainData = terrainData[i];
            terrainObject.GetComponentInChildren<TerrainCollider>().terrainData = terrainData[i];

            // Add generated terrain object to list
            terrainObjects.Add(terrainObject);
        }
        terrain.SetActive(false);
        // Place the chunks around the origin
        GetComponent<WorldGenerator_PositionChecker>().Init();
    }
    private void Start()
    {
    }

    /// <summary>
    /// Generates terrains by calling the terrain generator component on each terrain object.
    /// </summary>
    private void GenerateTerrains()
    {
        IGenerateTerrains(terrainObjects);
    }
    private void SmoothTowns()
    {
        // Sorted by rangeMultiplier in descending order, so the widest smoothers run first and the
        // narrowest run last.
        List<SmoothTerrainUnderBuilding> smoothers = FindObjectsOfType<SmoothTerrainUnderBuilding>().ToList();
        smoothers.Sort((SmoothTerrainUnderBuilding s1, SmoothTerrainUnderBuilding s2) => s2.rangeMultiplier.CompareTo(s1.rangeMultiplier));

        for (int i = 0; i < smoothers.Count; i++)
        {
            smoothers[i].Go();
        }
    }
    private void FixGrass()
    {
        VegetationSpawner[] grassSpawners = FindObjectsOfType<VegetationSpawner>();
        foreach(VegetationSpawner spawner in grassSpawners)
        {
            spawner.SpawnAllGrass(null);
        }
    }
    private void IGenerateTerrains(List<GameObject> targetTerrains)
    {
        for (int i = 0; i < targetTerrains.Count; i++)
        {
            // Each chunk is generated before Stitch, which then walks all terrain objects, not
            // just the moved ones, so edges are copied from current heights.
            targetTerrains[i].GetComponentInChildren<TerrainGenerator>().Generate();
        }
        Stitch();
    }

    List<Vector3Int> currentChunks = new List<Vector3Int>();
    internal void SetChunks(List<Vector3Int> chunks)
    {
        // On the first call, chunk i goes to position i of the list, so chunks must hold at least
        // as many entries as terrainObjects; y is forced to 0.
        if(currentChunks.Count == 0)
        {
            for (int i = 0; i < terrainObjects.Count; i++)
            {
                terrainObjects[i].transform.position = new Vector3Int(chunks[i].x, 0, chunks[i].z);
            }
            GenerateTerrains();
        }
        else
        {
            // Find all chunks that should be unloaded
            List<Vector3Int> chunksToUnload = new List<Vector3Int>();
            // Example with chunk size 200: moving the centre from (0,0) to (200,0) drops the x =
            // -200 column and adds the x = 400 column, three positions each.
            for (int i = 0; i < currentChunks.Count; i++)
            {
                if (!ContainsVector(currentChunks[i], chunks))
                {
                    chunksToUnload.Add(currentChunks[i]);
                }
            }

            // Find all chunks that should be loaded
            List<Vector3Int> chunksToLoad = new List<Vector3Int>();
            for (int i = 0; i < chunks.Count; i++)
            {
                if (!ContainsVector(chunks[i], currentChunks))
                {
                    chunksToLoad.Add(chunks[i]);
                }
            }
            List<GameObject> movedObjs = new List<GameObject>();
            // Reuse unloaded chunks for new ones
            for (int i = 0; i < chunksToLoad.Count; i++)
            {
                // Pairs the i-th leaving position with the i-th arriving one, so in the example
                // each object from the dropped column is moved into the new column.
                GameObject terrainObject = GetTerrainObject(chunksToUnload[i]);
                terrainObject.transform.position = chunksToLoad[i];
                movedObjs.Add(terrainObject);
            }
            IGenerateTerrains(movedObjs);
        }
        // Keeps the caller's list itself; GetCurrentChunks builds a fresh list on each call.
        currentChunks = chunks;
    }
    private bool ContainsVector(Vector3Int vectorToCheck, List<Vector3Int> listToCheck)
    {
        for (int j = 0; j < listToCheck.Count; j++)
        {
            // Vector3Int equality compares all three integer components exactly.
            if (listToCheck[j] == vectorToCheck)
            {
                return true;
            }
        }
        return false;
    }
    GameObject GetTerrainObject(Vector3Int pos)
    {
        for (int i = 0; i < terrainObjects.Count; i++)
        {
            // The truncating casts find the match because chunk positions are only ever set from
            // integer vectors with y equal to 0.
            if (new Vector3Int(
                (int)terrainObjects[i].transform.position.x,
                (int)terrainObjects[i].transform.position.y,
                (int)terrainObjects[i].transform.position.z) == pos)
            {
                return terrainObjects[i];
            }
        }
        return null;
    }
    private void Stitch()
    {
        // Every shared edge is reached from both sides through the Terrain's neighbour references.
        // Both paths copy in the same direction, so the pair ends up with the same edge either
        // way.
        for (int i = 0; i < terrainObjects.Count; i++)
        {
            Terrain terrain = terrainObjects[i].GetComponentInChildren<Terrain>();
            if (terrain.leftNeighbor)
            {
                StitchToLeft(terrain, terrain.leftNeighbor);
            }
            if (terrain.rightNeighbor)
            {
                StitchToLeft(terrain.rightNeighbor, terrain);
            }

            if (terrain.bottomNeighbor)
            {
                StitchToBottom(terrain, terrain.bottomNeighbor);
            }
            if (terrain.topNeighbor)
            {
                StitchToBottom(terrain.topNeighbor, terrain);
            }
        }
    }
    public void StitchToLeft(Terrain terrain, Terrain leftNeighbor)
    {
        TerrainData terrainData = terrain.terrainData;
        int resolution = terrainData.heightmapResolution;

        // With heightmap resolution r, this reads the neighbour's last column (x = r-1) as an r by
        // 1 block and writes it into column 0 of this terrain.
        float[,] leftHeights = leftNeighbor.terrainData.GetHeights(resolution - 1, 0, 1, resolution);
        terrainData.SetHeights(0, 0, leftHeights);
    }

    public void StitchToBottom(Terrain terrain, Terrain bottomNeighbor)
    {
        TerrainData terrainData = terrain.terrainData;
        int resolution = terrainData.heightmapResolution;

        // Reads the bottom neighbour's top row (y = r-1) as a 1 by r block and writes it into row
        // 0 of this terrain.
        float[,] bottomHeights = bottomNeighbor.terrainData.GetHeights(0, resolution - 1, resolution, 1);
        terrainData.SetHeights(0, 0, bottomHeights);
    }
}
