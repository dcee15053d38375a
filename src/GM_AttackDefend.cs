using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

// Token: 0x02000142 RID: 322
public class GM_AttackDefend : MonoBehaviour
{
	// Token: 0x06000A4B RID: 2635 RVA: 0x0004B968 File Offset: 0x00049B68
	private void Awake()
	{
		GM_AttackDefend.instance = this;
		// Each spawn gets two guns: one at the spawn point and one at its first child. A spawn
		// with no child throws.
		if (this.guns)
		{
			for (int i = 0; i < this.attackDefendSpawns.Count; i++)
			{
				GameObject gameObject = Instantiate<GameObject>(this.guns, this.attackDefendSpawns[i].transform.position, Quaternion.identity);
				GameObject gameObject2 = Instantiate<GameObject>(this.guns, this.attackDefendSpawns[i].transform.GetChild(0).position, Quaternion.identity);
				gameObject.SetActive(true);
				gameObject2.SetActive(true);
			}
		}
	}

	// Token: 0x06000A4C RID: 2636 RVA: 0x0004B9F4 File Offset: 0x00049BF4
	private void Start()
	{
		if (this.attackHorse)
		{
			this.horsePos = this.attackHorse.transform.position;
		}
		this.view = base.GetComponent<PhotonView>();
		PlayerHandler.instance.AddPlayerSpawnAction(new Action<Player>(this.PlayerSpawned));
		PlayerHandler.instance.AddPlayerDeadAction(new Action<Player>(this.PlayerDied));
	}

	// Token: 0x06000A4D RID: 2637 RVA: 0x0004BA57 File Offset: 0x00049C57
	[PunRPC]
	public void RPCA_StartGame()
	{
		NotificationHandler.instance.PlayNotification("Let the battle commence!", 1f);
		if (this.startGameAction != null)
		{
			this.startGameAction();
		}
	}

	// Token: 0x06000A4F RID: 2639 RVA: 0x0004BA98 File Offset: 0x00049C98
	private void PlayerSpawned(Player obj)
	{
		if (PhotonNetwork.IsMasterClient)
		{
			// New players join the attackers while there are fewer attackers than defenders, so
			// ties go to the defenders. Only the master decides; the RPC is buffered so that late
			// joiners rebuild both lists.
			if (this.attackers.Count < this.defenders.Count)
			{
				this.view.RPC("RPCA_AddPlayerToTeam", RpcTarget.AllBuffered, new object[]
				{
					obj.refs.view.ViewID,
					true
				});
			}
			else
			{
				this.view.RPC("RPCA_AddPlayerToTeam", RpcTarget.AllBuffered, new object[]
				{
					obj.refs.view.ViewID,
					false
				});
			}
		}
	}

	// Token: 0x06000A50 RID: 2640 RVA: 0x0004BB95 File Offset: 0x00049D95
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
			this.view.RPC("RPCA_SetPlayerPos", RpcTarget.All, new object[]
			{
				player.refs.view.ViewID,
				this.GetRanomSpawnPoint(player),
				0f
			});
		}
	}

	// Token: 0x06000A51 RID: 2641 RVA: 0x0004BBCA File Offset: 0x00049DCA
	[PunRPC]
	private void RPCA_SetPlayerPos(int playerID, Vector3 pos, float delay = 0f)
	{
		// A delay of exactly 0 moves the player immediately; any other value defers the move
		// through cw.
		if (delay == 0f)
		{
			PhotonView playerView = PhotonNetwork.GetPhotonView(playerID);
			if (playerView != null)
			{
				playerView.transform.position = pos;
			}
			return;
		}
		base.StartCoroutine(GM_AttackDefend.cw(playerID, pos, delay));
	}

	// Token: 0x06000A52 RID: 2642 RVA: 0x00002FE6 File Offset: 0x000011E6
	private void PlayerDied(Player obj)
	{
	}

	// Token: 0x06000A53 RID: 2643 RVA: 0x0004BBF9 File Offset: 0x00049DF9
	[PunRPC]
	public void RPCA_GameOver(bool attackersWin, int spawnsToUse)
	{
		// An out-of-range spawn index ignores the whole round end, including the notifications and
		// respawns.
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
		for (int i = 0; i < PlayerHandler.instance.CurrentPlayers.Count; i++)
		{
			// Respawns run on every client, for all players, one second after the notification.
			base.StartCoroutine(this.RespawnPlayer(PlayerHandler.instance.CurrentPlayers[i]));
		}
		if (this.attackHorse)
		{
			this.attackHorse.transform.position = this.GetAttackerPos();
			// The attacker spawn is the spawn's first child and the defender spawn is the spawn
			// itself. The horse takes the first child's rotation.
			this.attackHorse.transform.rotation = this.attackDefendSpawns[this.currentSpawnID].transform.GetChild(0).rotation;
		}
	}

	// Token: 0x06000A54 RID: 2644 RVA: 0x0004BC3D File Offset: 0x00049E3D
	private Vector3 GetAttackerPos()
	{
		return this.attackDefendSpawns[this.currentSpawnID].GetChild(0).position;
	}

	// Token: 0x06000A55 RID: 2645 RVA: 0x0004BC5A File Offset: 0x00049E5A
	private Vector3 GetDefenderPos()
	{
		return this.attackDefendSpawns[this.currentSpawnID].position;
	}

	// Token: 0x06000A56 RID: 2646 RVA: 0x0004BC72 File Offset: 0x00049E72
	private IEnumerator RespawnPlayer(Player obj)
	{
		yield return new WaitForSeconds(1f);
		obj.GetComponent<Pl_Revive>().RPCA_Revive();
		obj.data.currentHealthPercentage = 100f;
		obj.data.ResetItems();
		obj.transform.position = this.GetRanomSpawnPoint(obj);
		yield break;
	}

	// Token: 0x06000A57 RID: 2647 RVA: 0x0004BC88 File Offset: 0x00049E88
	private Vector3 GetRanomSpawnPoint(Player player)
	{
		Vector3 vector = this.GetDefenderPos();
		// Players in neither list spawn at the defender position.
		if (this.attackers.Contains(player))
		{
			vector = this.GetAttackerPos();
		}
		vector += UnityEngine.Random.onUnitSphere * 5f;
		// Start 500 units above a random point within 5 units of the spawn, then find the ground
		// below it.
		vector += Vector3.up * 500f;
		return PhysicsFunctions.GetGroundPos(vector, true);
	}

	// Token: 0x06000A5B RID: 2651 RVA: 0x0004BD39 File Offset: 0x00049F39
	internal static IEnumerator cw(int playerID, Vector3 pos, float delay)
	{
		yield return new WaitForSeconds(delay);
		PhotonView playerView = PhotonNetwork.GetPhotonView(playerID);
		if (playerView != null)
		{
			playerView.transform.position = pos;
		}
		yield break;
	}

	// Token: 0x0400091D RID: 2333
	private PhotonView view;

	// Token: 0x0400091E RID: 2334
	public List<Transform> attackDefendSpawns = new List<Transform>();

	// Token: 0x0400091F RID: 2335
	public List<Player> attackers = new List<Player>();

	// Token: 0x04000920 RID: 2336
	public List<Player> defenders = new List<Player>();

	// Token: 0x04000921 RID: 2337
	private int currentSpawnID;

	// Token: 0x04000922 RID: 2338
	public Material blue;

	// Token: 0x04000923 RID: 2339
	public Material yellow;

	// Token: 0x04000924 RID: 2340
	public static GM_AttackDefend instance;

	// Token: 0x04000925 RID: 2341
	public GameObject guns;

	// Token: 0x04000926 RID: 2342
	private Vector3 horsePos;

	// Token: 0x04000927 RID: 2343
	public Action startGameAction;

	// Token: 0x04000928 RID: 2344
	public Transform startPosAttack;

	// Token: 0x04000929 RID: 2345
	public Transform startPosDefend;

	// Token: 0x0400092A RID: 2346
	public GameObject attackHorse;
}
