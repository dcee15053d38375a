using UnityEngine;

public class DEBUG_SpawnItem : MonoBehaviour
{
    public GameObject toSpawn;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!Player.localplayer)
        {
            return;
        }
        // Only the master client drops the item; other clients keep checking each frame.
        if (!Photon.Pun.PhotonNetwork.IsMasterClient)
        {
            return;
        }

      LootDatabase.instance.DropItem(LootDatabase.instance.GetItemID(toSpawn), transform.position + Vector3.up, transform.rotation);
        // Removing itself makes the drop happen once.
        Destroy(gameObject);
    }
}
