/*
 * Plays the trumpet while the local player holds the left mouse button. Close-range start and stop
 * RPCs set isBlowing on every client, and while it is true each client replays the primary action
 * animation every frame. While the button is held, the start RPC is resent at most once per cd
 * (0.5 s).
 */
using Landfall.Network;
using Photon.Pun;
using UnityEngine;

public class Pl_FlagAndTrumpet : MonoBehaviour
{
	private Player player;

	private bool isBlowing;

	private float cd = 0.5f;

	/// <summary>
	/// Starting above cd lets the first press go out without waiting.
	/// </summary>
	private float counter = 10f;

	private void Start()
	{
		player = GetComponent<Player>();
	}

	private void Update()
	{
		if (isBlowing)
		{
			player.refs.animationHandler.DidAction(PlayerAnimationHandler.ActionType.Primary);
		}
		if (!player.IsLocalPlayer())
		{
			return;
		}
		// Sent each frame after release until the stop RPC clears isBlowing.
		if (isBlowing && !InputHandler.LeftMouseButton.GetKey())
		{
			LandfallRPC.RPC(player.refs.view, "RPCA_StopTrumpeting", RpcTarget.All, LandfallRPC.RPCRange.Close);
		}
		counter += Time.deltaTime;
		if (!(counter < cd) && InputHandler.LeftMouseButton.GetKey())
		{
			LandfallRPC.RPC(player.refs.view, "RPCA_StartTrumpeting", RpcTarget.All, LandfallRPC.RPCRange.Close);
			counter = 0f;
		}
	}

	private void OnDisable()
	{
		// When the component is disabled, for example on an item switch, the flag clears only
		// locally.
		isBlowing = false;
	}

	[PunRPC]
	public void RPCA_StartTrumpeting()
	{
		isBlowing = true;
	}

	[PunRPC]
	public void RPCA_StopTrumpeting()
	{
		isBlowing = false;
	}
}
