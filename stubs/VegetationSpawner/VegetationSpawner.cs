// Stand-in for the terrain vegetation tool (sc.terrain.vegetationspawner): the grass respawn request.
using UnityEngine;

namespace sc.terrain.vegetationspawner
{
    public class VegetationSpawner : MonoBehaviour
    {
        /// <summary>Respawns grass on the given terrain, or on all terrains when null (no grass is drawn here).</summary>
        public void SpawnAllGrass(Terrain terrain)
        {
        }
    }
}
