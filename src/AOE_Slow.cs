/*
 * For each player the AOE hits, sends the RPCA_AddSlow RPC to all clients with a strength scaled
 * by distance falloff. Only the instance whose SpawnedObject reports IsMine sends it.
 */
using UnityEngine;

public class AOE_Slow : MonoBehaviour
{
    public float slow = 2;
    [Range(0, 1)]
    public float scaling = 0.2f;
    SpawnedObject spawned;

    private void Start()
    {
        // The default scaling of 0.2 keeps most of the base value: slow 2 at scale 3 gives Lerp(2,
        // 6, 0.2) = 2.8.
        slow = Mathf.Lerp(slow, slow * transform.localScale.x, scaling);
    }

    private void Awake()
    {
        GetComponent<AOE>().hitColliderAction += Go;
    }

    private void Go(AOEHitData hit)
    {
        if (!spawned)
        {
            spawned = GetComponent<SpawnedObject>();
        }
        if (!spawned.IsMine)
            return;
        if (hit.player)
        {
            hit.player.refs.view.RPC("RPCA_AddSlow", Photon.Pun.RpcTarget.All, slow * hit.distanceEffectMultiplier);
        }
    }
}
