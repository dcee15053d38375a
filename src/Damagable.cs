/*
 * Routes damage and knockback to an object across the network. Requests are filtered locally and
 * sent as RPCs to every client, and each client then notifies its listeners and credits the
 * attacking player.
 */
using System;
using Landfall.Network;
using Photon.Pun;
using UnityEngine;

public class Damagable : MonoBehaviour
{
	public Action<DamageData> damageAction;

	private PhotonView view;

	private Rigidbody rig;

	private Player player;

	private void Awake()
	{
		player = GetComponent<Player>();
		view = GetComponent<PhotonView>();
		rig = GetComponent<Rigidbody>();
	}

	public void Call_TakeDamage(DamageData damage)
	{
		// Inactive players and ghosts ignore all damage.
		if (player && !player.data.playerActive)
		{
			return;
		}
		if (player && player.data.isGhost)
		{
			return;
		}
		// Offline objects that have no PhotonView apply the hit directly instead of through an
		// RPC.
		if (PhotonNetwork.OfflineMode && !view)
		{
			RPCA_TakeDamage(damage.damage, damage.force, damage.position, damage.dmgOwner, (int)damage.damageType);
			return;
		}
		if (base.enabled)
		{
			view.RPC("RPCA_TakeDamage", RpcTarget.All, damage.damage, damage.force, damage.position, damage.dmgOwner, (int)damage.damageType);
		}
	}

	[PunRPC]
	public void RPCA_TakeDamage(float damage, Vector3 force, Vector3 position, int dmgOwner, int damageType)
	{
		if (!base.enabled)
		{
			return;
		}
		damageAction?.Invoke(new DamageData(damage, force, position, dmgOwner, (CauseOfDeathType)damageType));
		// An owner of -1 means there is no attacker. Otherwise the owner's PhotonView must carry a
		// Player so it can be credited.
		if (dmgOwner != -1)
		{
			PhotonNetwork.GetPhotonView(dmgOwner).GetComponent<Player>().DidDamage(new DamageData(damage, force, position, dmgOwner, (CauseOfDeathType)damageType));
		}
	}

	public void Call_TakeForce(Vector3 force)
	{
		if (!rig)
		{
			return;
		}
		if (player)
		{
			// Player syncing is paused for 0.3 s before the impulse is sent.
			player.refs.syncing.SetDontSyncFor(0.3f);
		}
		if (base.enabled)
		{
			LandfallRPC.RPC(view, "RPCA_TakeForce", RpcTarget.All, LandfallRPC.RPCRange.Close, force);
		}
	}

	[PunRPC]
	public void RPCA_TakeForce(Vector3 force)
	{
		// Only enabled objects with a Rigidbody receive the impulse.
		if (base.enabled && !(rig == null))
		{
			rig.AddForce(force, ForceMode.Impulse);
		}
	}
}
