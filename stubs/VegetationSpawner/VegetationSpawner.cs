// Stand-in for the terrain vegetation tool (sc.terrain.vegetationspawner): the grass respawn request.
using UnityEngine;

namespace sc.terrain.vegetationspawner
{
    public class VegetationSpawner : MonoBehaviour
    {
        /// <summary>How many grass passes have run (no grass is drawn here).</summary>
        public int grassSpawnCount { get; private set; }

        /// <summary>The terrain of the last pass; null means every terrain.</summary>
        public Terrain lastGrassTerrain { get; private set; }

        /// <summary>Respawns grass on the given terrain, or on all terrains when null.</summary>
        public void SpawnAllGrass(Terrain terrain)
        {
            grassSpawnCount++;
            lastGrassTerrain = terrain;
        }
    }
}
