using System;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The player's side of Damagable. Damage arrives on every client through Damagable's RPC, so each
/// client lowers the HP and, at 0, turns the player into a revivable ghost, tells the game modes
/// (PlayerHandler.PlayerDied) and the killer (Player.Killed).
/// </summary>
public class PL_Damagable : MonoBehaviour
{
	public Action dieAction;

	private Player player;

	private void Awake()
	{
		player = GetComponent<Player>();
		GetComponent<Damagable>().damageAction += TakeDamage;
	}

	private void TakeDamage(DamageData damage)
	{
		player.TakeDamage(damage);
		player.refs.animationHandler.TakeDamage();
		if (player.data.currentHealthPercentage > 0f || player.data.isGhost)
		{
			return;
		}
		player.data.causeOfDeath = damage.damageType;
		dieAction?.Invoke();
		// Ghost first, so the game modes already count this player as dead.
		GetComponent<GhostHandler>().GetGhost();
		GetComponent<Pl_Revive>().enabled = true;
		PlayerHandler.instance.PlayerDied(player);
		PhotonView killer = PhotonNetwork.GetPhotonView(damage.dmgOwner);
		if (killer)
		{
			killer.GetComponent<Player>().Killed(player);
		}
	}
}
