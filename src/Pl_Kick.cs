/*
 * When the local player presses the kick key, with a 1 s cooldown, a close-range RPCA_Kick is
 * broadcast. Every client plays the kick animation. After 0.3 s, only the local player's client
 * network-instantiates kickObject in front of the camera, so one kick object exists across the
 * network.
 */
using System.Collections;
using Landfall.Network;
using Photon.Pun;
using UnityEngine;

public class Pl_Kick : MonoBehaviour
{
	private Player player;

	public GameObject kickObject;

	public Vector3 playerKickOFfset;

	private float cd = 1f;

	private float counter = 10f;

	private void Start()
	{
		player = GetComponent<Player>();
	}

	private void Update()
	{
		counter += Time.deltaTime;
		if (!(counter < cd) && player.IsLocalPlayer() && !player.data.isGhost && InputHandler.Kick.GetKeyDown())
		{
			LandfallRPC.RPC(player.refs.view, "RPCA_Kick", RpcTarget.All, LandfallRPC.RPCRange.Close);
			counter = 0f;
		}
	}

	[PunRPC]
	private void RPCA_Kick()
	{
		StartCoroutine(IDoKick());
	}

	private IEnumerator IDoKick()
	{
		player.refs.animationHandler.PlayerKicked();
		yield return new WaitForSeconds(0.3f);
		if (player.IsLocalPlayer())
		{
			// PhotonNetwork.Instantiate looks the prefab up by name. The offset is applied in the
			// active camera's local space.
			PhotonNetwork.Instantiate(kickObject.name, ActiveCamera.instance.transform.TransformPoint(playerKickOFfset), base.transform.rotation);
		}
	}
}
