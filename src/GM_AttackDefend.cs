/*
 * Runs an attack-and-defend mode: the master client splits spawning players into attackers and
 * defenders through buffered RPCs, each player's owner then broadcasts its own spawn position, and
 * RPCA_GameOver moves the round to a chosen spawn pair and respawns everyone there. Each entry in
 * attackDefendSpawns is a defender position whose first child is the matching attacker position.
 * Spawn and death callbacks are registered with PlayerHandler in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class GM_AttackDefend : MonoBehaviour
{
	private void Awake()
	{
		GM_AttackDefend.instance = this;
		// Two copies of the gun prefab go at each spawn pair, one at the defender point and one at
		// its first child.
		if (this.guns)
		{
			for (int i = 0; i < this.attackDefendSpawns.Count; i++)
			{
				GameObject defenderGun = Instantiate(this.guns, this.attackDefendSpawns[i].transform.position, Quaternion.identity);
				GameObject attackerGun = Instantiate(this.guns, this.attackDefendSpawns[i].transform.GetChild(0).position, Quaternion.identity);
				defenderGun.SetActive(true);
				attackerGun.SetActive(true);
			}
		}
	}

	private void Start()
	{
		if (this.attackHorse)
		{
			this.horsePos = this.attackHorse.transform.position;
		}
		this.view = base.GetComponent<PhotonView>();
		PlayerHandler.instance.AddPlayerSpawnAction(this.PlayerSpawned);
		PlayerHandler.instance.AddPlayerDeadAction(this.PlayerDied);
	}

	[PunRPC]
	public void RPCA_StartGame()
	{
		NotificationHandler.instance.PlayNotification("Let the battle commence!", 1f);
		this.startGameAction?.Invoke();
	}

	private void PlayerSpawned(Player player)
	{
		if (PhotonNetwork.IsMasterClient)
		{
			// Ties go to defenders, so players alternate: the first joins the defenders, the
			// second the attackers, the third the defenders. Buffered sends let clients that join
			// later replay every assignment in order.
			if (this.attackers.Count < this.defenders.Count)
			{
				this.view.RPC("RPCA_AddPlayerToTeam", RpcTarget.AllBuffered, player.refs.view.ViewID, true);
			}
			else
			{
				this.view.RPC("RPCA_AddPlayerToTeam", RpcTarget.AllBuffered, player.refs.view.ViewID, false);
			}
		}
	}

	[PunRPC]
	public void RPCA_AddPlayerToTeam(int playerID, bool attacker)
	{
		PhotonView playerView = PhotonNetwork.GetPhotonView(playerID);
		if (playerView == null)
		{
			return;
		}
		Player player = playerView.GetComponent<Player>();
		if (player == null)
		{
			return;
		}
		if (attacker)
		{
			this.attackers.Add(player);
		}
		else
		{
			this.defenders.Add(player);
		}
		// Only the owner sends its own spawn position, once its team is known, so each player is
		// placed once and at its team's spawn.
		if (player.IsLocalPlayer())
		{
			this.view.RPC("RPCA_SetPlayerPos", RpcTarget.All, player.refs.view.ViewID, this.GetRanomSpawnPoint(player), 0f);
		}
	}

	[PunRPC]
	private void RPCA_SetPlayerPos(int playerID, Vector3 pos, float delay = 0f)
	{
		// A delay of exactly 0 moves the player immediately; any other value defers the move
		// through SetPlayerPosDelayed.
		if (delay == 0f)
		{
			PhotonView playerView = PhotonNetwork.GetPhotonView(playerID);
			if (playerView != null)
			{
				playerView.transform.position = pos;
			}
			return;
		}
		base.StartCoroutine(GM_AttackDefend.SetPlayerPosDelayed(playerID, pos, delay));
	}

	private void PlayerDied(Player player)
	{
	}

	[PunRPC]
	public void RPCA_GameOver(bool attackersWin, int spawnsToUse)
	{
		// An invalid spawn index drops the whole call, so nothing is announced or respawned.
		if (spawnsToUse < 0 || spawnsToUse >= this.attackDefendSpawns.Count)
		{
			return;
		}
		this.currentSpawnID = spawnsToUse;
		if (attackersWin)
		{
			NotificationHandler.instance.PlayNotification("Attackers win", 2f);
		}
		else
		{
			NotificationHandler.instance.PlayNotification("Defenders win", 2f);
		}
		// Each player is revived with full health and fresh items at a new point of the new spawn
		// pair after one second of scaled time.
		for (int i = 0; i < PlayerHandler.instance.CurrentPlayers.Count; i++)
		{
			base.StartCoroutine(this.RespawnPlayer(PlayerHandler.instance.CurrentPlayers[i]));
		}
		if (this.attackHorse)
		{
			this.attackHorse.transform.position = this.GetAttackerPos();
			this.attackHorse.transform.rotation = this.attackDefendSpawns[this.currentSpawnID].transform.GetChild(0).rotation;
		}
	}

	private Vector3 GetAttackerPos()
	{
		return this.attackDefendSpawns[this.currentSpawnID].GetChild(0).position;
	}

	private Vector3 GetDefenderPos()
	{
		return this.attackDefendSpawns[this.currentSpawnID].position;
	}

	private IEnumerator RespawnPlayer(Player player)
	{
		yield return new WaitForSeconds(1f);
		player.GetComponent<Pl_Revive>().RPCA_Revive();
		player.data.currentHealthPercentage = 100f;
		player.data.ResetItems();
		player.transform.position = this.GetRanomSpawnPoint(player);
	}

	private Vector3 GetRanomSpawnPoint(Player player)
	{
		Vector3 spawnPos = this.GetDefenderPos();
		// Players in neither list spawn at the defender position.
		if (this.attackers.Contains(player))
		{
			spawnPos = this.GetAttackerPos();
		}
		// onUnitSphere gives a point exactly 1 from the origin, so the spawn is 5 units off the
		// base point in a random direction; it is then raised 500 units and dropped to the ground.
		// For a defender base at (0,0,0) and a direction of (0.6,0.8,0), the raised point is
		// (3,504,0).
		spawnPos += UnityEngine.Random.onUnitSphere * 5f;
		spawnPos += Vector3.up * 500f;
		return PhysicsFunctions.GetGroundPos(spawnPos, true);
	}

	internal static IEnumerator SetPlayerPosDelayed(int playerID, Vector3 pos, float delay)
	{
		yield return new WaitForSeconds(delay);
		// The view is looked up only after the delay, so a player removed meanwhile is skipped.
		PhotonView playerView = PhotonNetwork.GetPhotonView(playerID);
		if (playerView != null)
		{
			playerView.transform.position = pos;
		}
	}

	private PhotonView view;

	public List<Transform> attackDefendSpawns = new List<Transform>();

	/// <summary>
	/// Filled only by RPCA_AddPlayerToTeam; a player in neither list spawns as a defender.
	/// </summary>
	public List<Player> attackers = new List<Player>();

	public List<Player> defenders = new List<Player>();

	private int currentSpawnID;

	public Material blue;

	public Material yellow;

	public static GM_AttackDefend instance;

	public GameObject guns;

	private Vector3 horsePos;

	/// <summary>
	/// Invoked by RPCA_StartGame after the start notification.
	/// </summary>
	public Action startGameAction;

	public Transform startPosAttack;

	public Transform startPosDefend;

	public GameObject attackHorse;
}
