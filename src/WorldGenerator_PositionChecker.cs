/*
 * Chooses the nine chunk positions the world generator should hold. Init centres the grid on the
 * origin; every Update recomputes it from the active camera and passes the list to
 * WorldGenerator.SetChunks, which moves chunks only when the set changes. All positions lie on
 * multiples of chunkSize.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldGenerator_PositionChecker : MonoBehaviour
{
    WorldGenerator generator;
    List<Vector3Int> loadedChunkPositions;

    // Start is called before the first frame update
    void Start()
    {
        generator = GetComponent<WorldGenerator>();
    }
    private void Go()
    {
        generator = GetComponent<WorldGenerator>();
        // Shifting back by half a chunk makes rounding act as a floor: with a camera at x = 350
        // and chunk size 200, the point becomes 250, 250/200 = 1.25 rounds to 1, and the chunk
        // origin is 200.
        Vector3 from = ActiveCamera.instance.transform.position - (Vector3.forward + Vector3.right) * generator.chunkSize * 0.5f;
        Vector3Int mainChunkPosition = GetChunkPosition(from);
        generator.SetChunks(GetCurrentChunks(mainChunkPosition));
    }
    public void Init()
    {

        generator = GetComponent<WorldGenerator>();
        Vector3Int mainChunkPosition = GetChunkPosition(Vector3.zero);
        generator.SetChunks(GetCurrentChunks(mainChunkPosition));

    }
    void Update()
    {
        Go();
    }
    List<Vector3Int> GetCurrentChunks(Vector3Int chunkPos)
    {
        // On the first SetChunks call, the terrain objects are placed in this order: the forward
        // row, then the middle row, then the back row.
        List<Vector3Int> currentChunks = new List<Vector3Int>
        {
            chunkPos + Vector3Int.forward * generator.chunkSize,
            chunkPos + (Vector3Int.forward + Vector3Int.right) * generator.chunkSize,
            chunkPos + (Vector3Int.forward + Vector3Int.left) * generator.chunkSize,
            chunkPos,
            chunkPos + Vector3Int.right * generator.chunkSize,
            chunkPos + Vector3Int.left * generator.chunkSize,
            chunkPos + Vector3Int.back * generator.chunkSize,
            chunkPos + (Vector3Int.back + Vector3Int.right) * generator.chunkSize,
            chunkPos + (Vector3Int.back + Vector3Int.left) * generator.chunkSize
        };
        return currentChunks;
    }
    Vector3Int GetChunkPosition(Vector3 worldPos)
    {
        // Rounds to the nearest multiple of chunkSize: x = -130 with size 200 gives -0.65, which
        // rounds to -1 and becomes -200.
        int xVal = Mathf.RoundToInt(worldPos.x / generator.chunkSize) * generator.chunkSize;
        int zVal = Mathf.RoundToInt(worldPos.z / generator.chunkSize) * generator.chunkSize;
        return new Vector3Int(xVal, 0, zVal);
    }
}
