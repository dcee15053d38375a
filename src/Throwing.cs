/*
 * Lets the local player throw a networked bomb with the left mouse button, gated by a cooldown
 * that counts seconds since the last throw. Update advances counter and starts IShoot on every
 * frame the left-mouse input reads true. IShoot checks the cooldown and the bomb count, tells all
 * clients to play the throw animation, waits 0.2 s, then spawns the projectile over Photon and has
 * every client link it to this object as its spawner. OnDisable and OnEnable keep the cooldown
 * running while the component is off.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class Throwing : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last throw. Starting at 100 means the first throw is not held back by the
    /// 3 s cooldown.
    /// </summary>
    public float counter = 100f;
    public GameObject projectile;
    public Transform spawnPos;

    private Player player;

    private void Start()
    {
        player = base.GetComponent<Player>();
    }

    private void Update()
    {
        // Only the owning client reads input and spawns; remote copies only receive the RPCs
        // below.
        if (!player.IsLocalPlayer())
        {
            return;
        }
        
        counter += Time.deltaTime;
        if (InputHandler.LeftMouseButton.GetKey())
        {
            StartCoroutine(IShoot());
        }
    }
    
    private float disableOn = 0;
    private void OnDisable()
    {
        disableOn = Time.time;
    }

    private void OnEnable()
    {
        // Adds the time spent disabled so the cooldown keeps running. For example, disabled at 10
        // s and enabled at 12 s adds 2.
        counter += Time.time - disableOn;
    }

    public IEnumerator IShoot()
    {
        if (counter < 3f)
        {
            yield break;
        }
        if (player.data.currentBombs <= 0)
        {
            yield break;
        }
        if (player.IsLocalPlayer())
        {
            player.refs.view.RPC("RPCA_StartThrow", RpcTarget.All);
            HoldingMotion.instance.Throw();
        }
        // StartCoroutine runs IShoot at once up to its first yield, so this reset happens in the
        // same frame. A coroutine started on the next frame then sees counter below 3 and stops.
        counter = 0f;
        yield return new WaitForSeconds(0.2f);
        // The bomb is used up only after the 0.2 s wait, once the animation has started.
        player.data.currentBombs--;
        // PhotonNetwork.Instantiate finds the prefab by name, so projectile must be a prefab that
        // PUN can load under that name.
        GameObject bomb = PhotonNetwork.Instantiate(projectile.name, spawnPos.position, spawnPos.rotation, 0, null);
        // The RPC sends the ViewID rather than the object, and each client resolves it with
        // GetPhotonView.
        player.refs.view.RPC("RPCA_ConfigureProjectile", RpcTarget.All, bomb.GetComponent<PhotonView>().ViewID);
    }

    [PunRPC]
    private void RPCA_StartThrow()
    {
        // Runs on every client, the sender included, because the RPC targets All.
        player.refs.animationHandler.DidAction(PlayerAnimationHandler.ActionType.Primary);
    }

    [PunRPC]
    public void RPCA_ConfigureProjectile(int spawnedID)
    {
        SpawnedObject.ConfigureNewObject(PhotonNetwork.GetPhotonView(spawnedID).gameObject, base.gameObject);
    }
}
