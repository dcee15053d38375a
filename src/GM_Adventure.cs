/*
 * Runs an adventure match over Photon: the master client spawns horses, merges single-player teams
 * into pairs and sends each player its team, spawn, colours and armour, then starts the game
 * everywhere. From then on each client runs its own day clock, while only the master decides
 * segment changes. A team wipe or a win ends in a delayed room leave and a reload of scene 0.
 * Other code reaches it through the static instance set in Awake, and the master's Commence call
 * starts the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Landfall;
using Landfall.Playfab;
using Photon.Pun;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GM_Adventure : MonoBehaviour
{
	private void Awake()
	{
		GM_Adventure.instance = this;
		// Taken here, not in Start: GM_Lobby activates this object and calls Commence in the same frame.
		this.view = base.GetComponent<PhotonView>();
	}

	public void Commence()
	{
		this.daySegment = GM_Adventure.DaySegment.Evening;
		if (PhotonNetwork.IsMasterClient)
		{
			this.StartGame();
		}
	}

	public void Update()
	{
		this.DayAndNight();
	}

	private void DayAndNight()
	{
		if (!this.gameHasStarted)
		{
			return;
		}
		// dayTime is cycle progress from 0 to 1, so a cycle lasts dayLength seconds: at the
		// default 60, 30 seconds give 0.5. Past 1 it restarts at 0.
		this.dayTime += Time.deltaTime / this.dayLength;
		if (this.dayTime > 1f)
		{
			this.dayTime = 0f;
		}
		TimeOfDay.timeOfDay = this.dayTimeCurve.Evaluate(this.dayTime);
		// Only the master picks segments, checking from the top down: above 0.9 is Night, above
		// 0.7 Evening, above 0.2 Day, anything else Morning, so 0.8 gives Evening. It sends only
		// when the segment differs, and the RPC also sets daySegment on the master.
		if (PhotonNetwork.IsMasterClient)
		{
			if (TimeOfDay.timeOfDay > 0.9f)
			{
				if (this.daySegment != GM_Adventure.DaySegment.Night)
				{
					this.view.RPC("EnterDaySegment", RpcTarget.All, (int)GM_Adventure.DaySegment.Night, this.dayTime);
					return;
				}
			}
			else if (TimeOfDay.timeOfDay > 0.7f)
			{
				if (this.daySegment != GM_Adventure.DaySegment.Evening)
				{
					this.view.RPC("EnterDaySegment", RpcTarget.All, (int)GM_Adventure.DaySegment.Evening, this.dayTime);
					return;
				}
			}
			else if (TimeOfDay.timeOfDay > 0.2f)
			{
				if (this.daySegment != GM_Adventure.DaySegment.Day)
				{
					this.view.RPC("EnterDaySegment", RpcTarget.All, (int)GM_Adventure.DaySegment.Day, this.dayTime);
					return;
				}
			}
			else if (this.daySegment != GM_Adventure.DaySegment.Morning)
			{
				this.view.RPC("EnterDaySegment", RpcTarget.All, (int)GM_Adventure.DaySegment.Morning, this.dayTime);
			}
		}
	}

	[PunRPC]
	public void EnterDaySegment(int newDaySeg, float setTime)
	{
		// setTime, the master's day progress, realigns each client's day to the master's at every
		// segment change.
		this.daySegment = (GM_Adventure.DaySegment)newDaySeg;
		if (this.daySegment == GM_Adventure.DaySegment.Morning)
		{
			HeaderHandler.instance.PlayerHeader(HeaderType.Dawn, "");
		}
		if (this.daySegment == GM_Adventure.DaySegment.Night)
		{
			HeaderHandler.instance.PlayerHeader(HeaderType.Nightfall, "");
		}
		this.dayTime = setTime;
		TimeOfDay.timeOfDay = this.dayTimeCurve.Evaluate(setTime);
		NotificationHandler.instance.PlayNotification(this.daySegment.ToString(), 1f);
	}

	private void StartGame()
	{
		if (PhotonNetwork.IsMasterClient)
		{
			for (int i = 0; i < this.spawnPos.Length; i++)
			{
				PhotonNetwork.InstantiateRoomObject("Horse", this.spawnPos[i].position, this.spawnPos[i].rotation, 0, null);
			}
		}
		List<Team> soloTeams = new List<Team>();
		List<int> soloTeamIndices = new List<int>();
		List<Team> absorbedTeams = new List<Team>();
		List<Team> teams = PlayerHandler.instance.CurrentTeams.Values.ToList();
		Debug.Log("Start Game, Number of Teams: " + teams.Count.ToString());
		for (int j = 0; j < teams.Count; j++)
		{
			Team team = teams[j];
			// Teams with one player (or none) are collected for pairing; soloTeamIndices keeps each
			// one's index in teams.
			if (team.Players.Count <= 1)
			{
				soloTeams.Add(team);
				soloTeamIndices.Add(j);
			}
		}
		Debug.Log("Lonley Teams: " + soloTeams.Count.ToString());
		// Solo teams pair in list order, the second of each pair giving its player to the first.
		// With an odd count the last one stays alone, since k then reaches the final index and the
		// loop breaks.
		for (int k = 0; k < soloTeams.Count; k += 2)
		{
			if (k >= soloTeams.Count - 1)
			{
				break;
			}
			Team keptTeam = soloTeams[k];
			keptTeam.Players.Add(soloTeams[k + 1].Players[0]);
			teams[soloTeamIndices[k]] = keptTeam;
			// The absorbed team is removed afterwards, so the indices in soloTeamIndices stay valid
			// during pairing. For example, 5 teams with 3 solos become 4 teams.
			absorbedTeams.Add(teams[soloTeamIndices[k + 1]]);
		}
		for (int l = absorbedTeams.Count - 1; l >= 0; l--)
		{
			teams.Remove(absorbedTeams[l]);
		}
		Debug.Log("Correct Number of Teams: " + teams.Count.ToString());
		// A team's index m in the merged list is its spawn index, so teammates share a spawn
		// point; teams past the end of spawnPos are dropped by the guard in RPCA_InitPlayer.
		for (int m = 0; m < teams.Count; m++)
		{
			Team currTeam = teams[m];
			for (int n = 0; n < currTeam.Players.Count; n++)
			{
				this.InitPlayer(m, n, currTeam);
			}
		}
		this.view.RPC("RPCA_StartGame", RpcTarget.All);
	}

	private void InitPlayer(int teamIndex, int playerIndex, Team currTeam)
	{
		int[] teamColours = currTeam.GetTeamColours();
		int armorIndex = currTeam.Players[playerIndex].data.armorIndex;
		// The team ID travels as a string and is parsed back to ulong on receipt; only the first
		// two team colours are sent.
		this.view.RPC("RPCA_InitPlayer", RpcTarget.All, currTeam.Players[playerIndex].refs.view.ViewID, teamIndex, currTeam.TeamID.ToString(), teamColours[0], teamColours[1], armorIndex);
	}

	[PunRPC]
	public void RPCA_StartGame()
	{
		// Registered on every client, so PlayerDied runs everywhere and filters for the local team
		// itself.
		PlayerHandler.instance.AddPlayerDeadAction(this.PlayerDied);
		this.gameHasStarted = true;
		TimeOfDay.timeOfDay = 0f;
	}

	private void PlayerDied(Player deadPlayer)
	{
		Debug.Log("PLayer: " + deadPlayer.TeamID.ToString() + " Died in Adventure!");
		if (Player.localplayer.TeamID == deadPlayer.TeamID)
		{
			Team team;
			int aliveCount = PlayerHandler.instance.CheckPlayersAlive(deadPlayer.TeamID, out team);
			// Stays Partner when the team has no other member; with several, the last one found is
			// used.
			string partnerName = "Partner";
			foreach (Player player in team.Players)
			{
				if (player != Player.localplayer)
				{
					partnerName = player.data.playerName;
				}
			}
			Debug.Log("Is Local Team! Alive: " + aliveCount.ToString());
			if (aliveCount == 0)
			{
				// The room leave, scene 0 load and fade run 3.5 real-time seconds after the death
				// screen's callback fires.
				TransistionHandler.ShowDeathScreen(delegate
				{
					base.StartCoroutine(this.WaitThen(delegate
					{
						PhotonNetwork.LeaveRoom(true);
						SceneManager.LoadScene(0);
						TransistionHandler.FadeOut(null);
					}, 3.5f));
				}, CauseOfDeath.GetFlavourText(Player.localplayer.data.causeOfDeath, partnerName));
			}
		}
	}

	private void LeaveRoomSequenced(float t)
	{
		Action action = delegate
		{
			PhotonNetwork.LeaveRoom(true);
			SceneManager.LoadScene(0);
		};
		base.StartCoroutine(this.WaitThen(action, t));
	}

	private IEnumerator WaitThen(Action a, float t = 2f)
	{
		yield return new WaitForSecondsRealtime(t);
		a?.Invoke();
	}

	[PunRPC]
	private void RPCA_InitPlayer(int targetPlayer, int spawnID, string teamID, int c1, int c2, int armorIndex)
	{
		PhotonView photonView = PhotonNetwork.GetPhotonView(targetPlayer);
		ulong teamNumber;
		// Any bad argument drops the whole call: an unknown view, a spawn index outside spawnPos
		// or a team ID that is not a number.
		if (photonView == null || this.spawnPos == null || spawnID < 0 || spawnID >= this.spawnPos.Length || !ulong.TryParse(teamID, out teamNumber))
		{
			return;
		}
		Player player = photonView.GetComponent<Player>();
		if (player == null)
		{
			return;
		}
		player.data.playerActive = true;
		player.data.needHorse = true;
		// The player is dropped to the ground found below a point 10 units above its spawn.
		photonView.transform.position = PhysicsFunctions.GetGroundPos(this.spawnPos[spawnID].position + Vector3.up * 10f + Vector3.right * 0f * 10f, false);
		PlayerHandler.instance.ChangePlayerTeam(player, teamNumber);
		Debug.Log("Initing PLayer: " + targetPlayer + " To pos: " + this.spawnPos + " Team: " + teamID + " Colour1: " + c1 + " Colour2: " + c2, photonView);
		player.GetComponentsInChildren<TeamColorable>(true).ForEach(delegate(TeamColorable colorable)
		{
			colorable.SetColor(c1, c2);
		});
		player.GetComponentsInChildren<KnightVisuals>().ForEach(delegate(KnightVisuals visuals)
		{
			visuals.SetArmorIndex(armorIndex);
		});
		// Stored so the win cutscene and GhostHandler.UnGhost can reapply the colours later.
		player.data.ColourPrimary = c1;
		player.data.ColourSecondary = c2;
		this.spawnPos[spawnID].GetComponent<SpawnPoint>().ColorColorables(c1, c2);
	}

	public void Win(ulong team)
	{
		// This client's own view ID goes along as the rose giver, so only its cutscene is marked
		// as the active player.
		this.view.RPC("RPC_WIN", RpcTarget.All, team.ToString(), Player.localplayer.refs.view.ViewID);
	}

	[PunRPC]
	private void RPC_WIN(string teamID, int roseGiverID)
	{
		this.roseObject.SetActive(false);
		ulong winningTeam;
		if (!ulong.TryParse(teamID, out winningTeam))
		{
			return;
		}
		Debug.Log("Team: " + winningTeam.ToString() + " Wins!");
		if (Player.localplayer.TeamID == winningTeam)
		{
			Debug.Log("YOU WIN!!");
			PhotonServerConnector.AddProgressForFriend();
			GameObject cutscene = Instantiate(this.m_WinRoseCutScene, this.winPos.position, this.winPos.rotation);
			// Selects the cutscene animation: 0 with a living teammate, 1 if the teammate or the
			// local player is a ghost, 2 with no teammate, and 0 if the team is not found. The
			// solo case waits 20 seconds before leaving, the others 15.
			int winCondition = 0;
			Team team;
			if (PlayerHandler.TryGetTeam(winningTeam, out team))
			{
				Player teamMate = PlayerHandler.GetTeamMate();
				if (teamMate)
				{
					winCondition = 0;
					if (teamMate.data.isGhost || Player.localplayer.data.isGhost)
					{
						winCondition = 1;
					}
				}
				else
				{
					winCondition = 2;
				}
			}
			cutscene.GetComponent<Animator>().SetInteger("WinCondition", winCondition);
			cutscene.GetComponent<EndingCutscene>().isActivePlayer = (Player.localplayer.refs.view.ViewID == roseGiverID);
			cutscene.GetComponentsInChildren<TeamColorable>(true).ForEach(delegate(TeamColorable c)
			{
				c.SetColor(Player.localplayer.data.ColourPrimary, Player.localplayer.data.ColourSecondary);
			});
			PlayfabHandler.SendPlaystreamEvent("won_game", null);
			this.LeaveRoomSequenced((winCondition == 2) ? 20f : 15f);
			return;
		}
		Debug.Log("YOU LOSE!!");
		// Every client outside the winning team gets the heartbreak death screen and the same
		// delayed leave as a team wipe.
		TransistionHandler.ShowDeathScreen(delegate
		{
			base.StartCoroutine(this.WaitThen(delegate
			{
				PhotonNetwork.LeaveRoom(true);
				SceneManager.LoadScene(0);
				TransistionHandler.FadeOut(null);
			}, 3.5f));
		}, CauseOfDeath.GetFlavourText(CauseOfDeathType.HEARTBREAK_ROSE, null));
	}

	private PhotonView view;

	/// <summary>
	/// Indexed by team position from StartGame; each entry also gets a horse and needs a SpawnPoint
	/// component.
	/// </summary>
	public Transform[] spawnPos;

	public float dayLength = 60f;

	public AnimationCurve dayTimeCurve;

	public bool gameHasStarted;

	[SerializeField]
	private GameObject m_WinRoseCutScene;

	public static GM_Adventure instance;

	public GM_Adventure.DaySegment daySegment;

	public float dayTime;

	public GameObject roseObject;

	public Transform winPos;

	public enum DaySegment
	{
		Morning,
		Day,
		Evening,
		Night
	}
}
