/*
 * A player channels a timed action on a target. The channeler's own client runs the countdown and
 * sends the start and stop RPCs to everyone. The client that owns the target's PhotonView runs a
 * second countdown that fills in the target's progress. DoChanneling must run on the channeler's
 * client: it records the target's view ID, broadcasts RPCA_StartChanneling and starts
 * IDoCanneling. Finishing broadcasts a successful stop. Leaving range, losing the target, pressing
 * Escape or sitting in a seat broadcasts a failed stop, and death calls the stop directly.
 */
using System;
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class Pl_Chanelling : MonoBehaviour
{
	private Player player;

	/// <summary>
	/// -1 means the target has no PhotonView. Each client sets it in RPCA_StartChanneling, and
	/// RPCA_StopChanneling reads it to reach the target.
	/// </summary>
	private int channelTargetID = -1;

	private void Start()
	{
		player = GetComponent<Player>();
		// On death the stop runs only on this client, not as an RPC, and with success false, so
		// the action never fires.
		player.GetComponent<PL_Damagable>().dieAction += delegate
		{
			RPCA_StopChanneling(success: false);
		};
	}

	public void DoChanneling(Action actionToDo, Transform referenceTransform, string actionName, float channelTime)
	{
		// Reset first so that a reference with no PhotonView among its parents is sent as -1
		// instead of the previous target.
		channelTargetID = -1;
		PhotonView targetView = referenceTransform.GetComponentInParent<PhotonView>();
		if (targetView)
		{
			channelTargetID = targetView.ViewID;
		}
		// RpcTarget.All includes the sender, so the local isChanneling flag is set through the
		// same RPC path as on remote clients.
		player.refs.view.RPC("RPCA_StartChanneling", RpcTarget.All, channelTargetID, channelTime, actionName);
		StartCoroutine(IDoCanneling(actionToDo, referenceTransform, actionName, channelTime));
	}

	[PunRPC]
	public void RPCA_StartChanneling(int targetID, float cTime, string actionName)
	{
		channelTargetID = targetID;
		player.data.isChanneling = true;
		Debug.Log("Start Channeling");
		if (targetID == -1)
		{
			return;
		}
		PhotonView photonView = PhotonNetwork.GetPhotonView(targetID);
		// Only the target's owner starts the being-channelled countdown, so the target's progress
		// runs on one machine.
		if (photonView && photonView.IsMine)
		{
			photonView.GetComponent<Pl_Chanelling>().StartIBeChanneled(cTime, actionName);
		}
	}

	public void StartIBeChanneled(float cTime, string actionName)
	{
		StartCoroutine(IBeChannelled(actionName, cTime));
	}

	private IEnumerator IBeChannelled(string actionName, float channelTime)
	{
		player.data.channelProgress = 0f;
		player.data.channelActionName = actionName;
		player.data.beingChannelled = true;
		Debug.Log("UI START");
		float c = 0f;
		// Progress is elapsed time over total: with channelTime 5, after 2.5 s channelProgress is
		// 0.5.
		while (c < channelTime)
		{
			c += Time.deltaTime;
			player.data.channelProgress = c / channelTime;
			Debug.Log("UI PROGRESS");
			yield return null;
		}
		player.data.beingChannelled = false;
		Debug.Log("UI STOP");
	}

	private IEnumerator IDoCanneling(Action actionToDo, Transform referenceTransform, string actionName, float channelTime)
	{
		player.data.channelProgress = 0f;
		float c = 0f;
		player.data.channelActionName = actionName;
		while (c < channelTime)
		{
			// Checked before advancing each frame: a destroyed reference, a distance over 5.5
			// units or Escape cancels.
			if (!referenceTransform || Vector3.Distance(base.transform.position, referenceTransform.position) > 5.5f || Input.GetKeyDown(KeyCode.Escape))
			{
				player.refs.view.RPC("RPCA_StopChanneling", RpcTarget.All, false);
				yield break;
			}
			c += Time.deltaTime;
			player.data.channelProgress = c / channelTime;
			yield return null;
		}
		// The action runs only on the channeler's client, before the success stop is broadcast.
		actionToDo?.Invoke();
		player.refs.view.RPC("RPCA_StopChanneling", RpcTarget.All, true);
	}

	public void StopBeingChanelled()
	{
		player.data.beingChannelled = false;
		player.data.channelProgress = 0f;
		StopAllCoroutines();
	}

	[PunRPC]
	public void RPCA_StopChanneling(bool success)
	{
		Debug.Log("Stop Channeling");
		player.data.channelProgress = 0f;
		player.refs.animationHandler.SwappedItem();
		player.data.isChanneling = false;
		// This ends every coroutine on the component, so a running IDoCanneling stops here on the
		// channeler's client.
		StopAllCoroutines();
		if (success)
		{
			player.refs.animationHandler.DidRevive();
		}
		// On success both players play the revive animation. Only the target's owner clears its
		// progress and countdown.
		if (channelTargetID != -1)
		{
			PhotonView photonView = PhotonNetwork.GetPhotonView(channelTargetID);
			if (photonView && success)
			{
				photonView.GetComponent<Player>().refs.animationHandler.DidRevive();
			}
			if (photonView && photonView.IsMine)
			{
				photonView.GetComponent<Pl_Chanelling>().StopBeingChanelled();
			}
		}
	}

	private void Update()
	{
		// Taking a seat while channeling cancels it. The RPC is sent each frame until it clears
		// isChanneling.
		if (player.IsLocalPlayer() && player.data.isChanneling && player.data.currentSeat != null)
		{
			player.refs.view.RPC("RPCA_StopChanneling", RpcTarget.All, false);
		}
	}
}
