/*
 * Listens to a sibling Damagable, subtracts each hit from health, and broadcasts a death RPC to
 * all clients when health reaches zero. On each client, RPCA_Die fires the death callbacks once,
 * in a fixed order: owner-only callbacks, then damage-owner callbacks, then general callbacks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Photon.Pun;

public class DamagableEvent : MonoBehaviour
{
    private PhotonView view;
    public float health = 20f;
    public UnityEvent dieEvent;
    public UnityEvent dieEvent_Owner;
    public UnityEvent dieEvent_DmgOwner;


    public Action dieAction;
    public Action dieAction_Owner;
    public Action dieAction_DmgOwner;

    private bool dead;

    // Start is called before the first frame update
    void Start()
    {
        view = GetComponent<PhotonView>();
        GetComponent<Damagable>().damageAction += Dmg;
    }

    private void Dmg(DamageData data)
    {
        // dead is only set when the RPC arrives, so several hits before then can each send an RPC.
        // The dead check in RPCA_Die turns the extra ones into no-ops.
        health -= data.damage;
        if (dead)
        {
            return;
        }
        if(health <= 0)
        {
            var dmgPhotonView = PhotonNetwork.GetPhotonView(data.dmgOwner);
            // This flag is computed on the client that processed the hit and sent as an RPC
            // argument, so every receiver gets that client's value.
            bool dmgOwenr = dmgPhotonView && dmgPhotonView.IsMine;

            view.RPC(nameof(RPCA_Die), RpcTarget.All, dmgOwenr);

        }
    }

    [PunRPC]
    public void RPCA_Die(bool isDmgOwner)
    {
        if (dead)
        {
            return;
        }
        dead = true;

        if (view.IsMine)
        {
            dieEvent_Owner.Invoke();
            dieAction_Owner?.Invoke();
        }

        if (isDmgOwner)
        {
            dieEvent_DmgOwner.Invoke();
            dieAction_DmgOwner?.Invoke();
        }

        dieEvent.Invoke();
        dieAction?.Invoke();

    }
}
