/*
 * Go copies the assigned TerrainData asset onto this object's Terrain when called.
 */
using UnityEngine;

public class AssignTerrainData : MonoBehaviour
{ 
    public void Go()
    {
        GetComponent<Terrain>().terrainData = data;
    }

    public TerrainData data;
}
