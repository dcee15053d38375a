using Photon.Pun;
using UnityEngine;

/// <summary>
/// The loot that can drop, by index; the index is what travels over the network (as CardHandler
/// does for cards). Each lootObject is a networked pickup prefab, instantiated by its name.
/// </summary>
public class LootDatabase : MonoBehaviour
{
    [System.Serializable]
    public class Loot
    {
        public GameObject lootObject;
    }

    public Loot[] loot;

    public static LootDatabase instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Index of the entry holding this prefab, or -1.
    /// </summary>
    public int GetItemID(GameObject lootObject)
    {
        for (int i = 0; i < loot.Length; i++)
        {
            if (loot[i].lootObject == lootObject)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetRandomItemID()
    {
        return Random.Range(0, loot.Length);
    }

    /// <summary>
    /// Called on one client; the networked instantiate makes the pickup for everyone. force
    /// throws it along rotation's forward.
    /// </summary>
    public void DropItem(int id, Vector3 position, Quaternion rotation, float force = 0f)
    {
        GameObject item = PhotonNetwork.Instantiate(loot[id].lootObject.name, position, rotation);
        Rigidbody rig = item.GetComponent<Rigidbody>();
        if (rig)
        {
            rig.AddForce(rotation * Vector3.forward * force, ForceMode.VelocityChange);
        }
    }
}
