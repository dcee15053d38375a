/*
 * Spawns one copy of each prefab in spawnObj at this transform each time spawn goes from false to
 * true. With setParent set, the copies become children of this object.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public bool setParent = true;
    public GameObject[] spawnObj;

    public bool spawn;

    /// <summary>
    /// Records that the current true period was already handled, so holding spawn true spawns only
    /// once; setting spawn false re-arms it.
    /// </summary>
    private bool toggle;
    void Update()
    {
        if(spawn == false)
        {
            toggle = false;
        }
        if(spawn && toggle == false)
        {
            toggle = true;
            if (setParent == false)
            {
                for (int i = 0; i < spawnObj.Length; i++)
                {
                    Instantiate(spawnObj[i], transform.position, transform.rotation); 
                }
            }
            if (setParent)
            {
                for (int i = 0; i < spawnObj.Length; i++)
                {
                    var spawned = Instantiate(spawnObj[i], transform.position, transform.rotation);
                    // Setting the parent after Instantiate keeps the spawned world position and
                    // rotation.
                    spawned.transform.parent = transform;
                }
            }
        }
    }
}
