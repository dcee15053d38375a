/*
 * Keeps the scene's list of players and the players grouped by team ID, and spawns players over
 * Photon. Adding and removing players update both collections and then notify listeners through
 * the delegates; spawn and death callbacks are combined through the Add methods. The static
 * helpers reach the data through instance, so they need Awake to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

public class PlayerHandler : MonoBehaviour
{
	public static PlayerHandler instance;

	public List<Player> CurrentPlayers { get; private set; }

	public Dictionary<ulong, Team> CurrentTeams { get; private set; }

	public Action<Player> playerSpawnedAction { get; private set; }

	public Action<Player> playerDiedAction { get; private set; }

	public Action<List<Player>> PlayerListWasUpdated { get; internal set; }

	/// <summary>
	/// Returns the view ID of the first player owned by that actor, or -1 when
	/// none; null entries are skipped.
	/// </summary>
	internal int GetViewIDOfActor(int ownerActorNr)
	{
		for (int i = 0; i < CurrentPlayers.Count; i++)
		{
			if (CurrentPlayers[i] != null && CurrentPlayers[i].refs.view.OwnerActorNr == ownerActorNr)
			{
				return CurrentPlayers[i].refs.view.ViewID;
			}
		}
		return -1;
	}

	private void Awake()
	{
		// The last PlayerHandler to wake becomes instance; the collections are created here, so
		// nothing may use them before Awake.
		instance = this;
		CurrentPlayers = new List<Player>();
		CurrentTeams = new Dictionary<ulong, Team>();
	}

	private void Start()
	{
		_ = PhotonNetwork.InRoom;
	}

	public void Update()
	{
	}

	public void ClearPlayerDeadActions()
	{
		playerDiedAction = null;
	}

	public void AddPlayerDeadAction(Action<Player> action)
	{
		// Delegate.Combine appends, so handlers run in the order added, and combining onto null
		// simply yields the new handler.
		playerDiedAction = (Action<Player>)Delegate.Combine(playerDiedAction, action);
	}

	public void AddPlayerSpawnAction(Action<Player> action)
	{
		playerSpawnedAction = (Action<Player>)Delegate.Combine(playerSpawnedAction, action);
	}

	public void AddPlayer(Player p)
	{
		// The player is put in its team before the spawn callbacks run, so handlers can already
		// look up its team.
		CurrentPlayers.Add(p);
		AddPlayerToTeam(p);
		Debug.Log("Added player: " + p.TeamID);
		playerSpawnedAction?.Invoke(p);
		// Listeners get the live list itself, not a copy.
		PlayerListWasUpdated?.Invoke(CurrentPlayers);
	}

	public void RemovePlayer(Player p)
	{
		ulong teamID = p.TeamID;
		if (CurrentPlayers.Contains(p))
		{
			CurrentPlayers.Remove(p);
		}
		if (CurrentTeams.ContainsKey(teamID))
		{
			Team team = CurrentTeams[teamID];
			if (team.Players.Contains(p))
			{
				team.Players.Remove(p);
				// An emptied team is dropped from the dictionary, so a team stays listed only
				// while it has players.
				if (team.Players.Count == 0)
				{
					CurrentTeams.Remove(teamID);
				}
			}
		}
		PlayerListWasUpdated?.Invoke(CurrentPlayers);
	}

	public void AddPlayerToTeam(Player p)
	{
		// A new team ID creates a Team that already holds the player; a known ID appends the
		// player to it.
		if (CurrentTeams.ContainsKey(p.TeamID))
		{
			CurrentTeams[p.TeamID].AddPlayer(p);
		}
		else
		{
			CurrentTeams.Add(p.TeamID, new Team(p.TeamID, p));
		}
	}

	public void ChangePlayerTeam(Player p, ulong newTeam)
	{
		// Nothing happens when the team is unchanged; the player leaves its old team, which is
		// removed once empty, and is added to the new team before AssignTeam changes its ID.
		if (p.TeamID != newTeam)
		{
			if (CurrentTeams.ContainsKey(p.TeamID))
			{
				CurrentTeams[p.TeamID].Players.Remove(p);
				if (CurrentTeams[p.TeamID].Players.Count == 0)
				{
					CurrentTeams.Remove(p.TeamID);
				}
			}
			if (CurrentTeams.ContainsKey(newTeam))
			{
				if (!CurrentTeams[newTeam].Players.Contains(p))
				{
					CurrentTeams[newTeam].Players.Add(p);
				}
			}
			else
			{
				CurrentTeams.Add(newTeam, new Team(newTeam, p));
			}
			p.AssignTeam(newTeam);
		}
	}

	public GameObject SpawnPlayer(Vector3 position = default(Vector3))
	{
		Debug.Log("Spawning player");
		// PhotonNetwork.Instantiate creates the "Player" prefab for everyone in the room, owned by
		// this client, at the given position with no rotation.
		return PhotonNetwork.Instantiate("Player", position, Quaternion.identity, 0);
	}

	public void PlayerDied(Player player)
	{
		playerDiedAction?.Invoke(player);
	}

	/// <summary>
	/// Counts non-ghost players; an unknown team logs an error, returns 0 and leaves team null.
	/// </summary>
	public int CheckPlayersAlive(ulong teamID, out Team team)
	{
		team = null;
		if (!CurrentTeams.ContainsKey(teamID))
		{
			Debug.LogError("No teamID: " + teamID + " Is present in dic");
			return 0;
		}
		team = CurrentTeams[teamID];
		return CurrentTeams[teamID].Players.Count((Player p) => !p.data.isGhost);
	}

	public static Player GetTeamMate()
	{
		// Returns the first teammate other than the local player, or null when the team is unknown
		// or has nobody else.
		if (TryGetTeam(Player.localplayer.TeamID, out var team))
		{
			foreach (Player player in team.Players)
			{
				if (player != Player.localplayer)
				{
					return player;
				}
			}
		}
		return null;
	}

	public static bool TryGetTeam(ulong teamID, out Team team)
	{
		if (instance.CurrentTeams.ContainsKey(teamID))
		{
			team = instance.CurrentTeams[teamID];
			return true;
		}
		team = null;
		return false;
	}

	/// <summary>
	/// Gives the name of the first other player in that player's team, or an empty string when
	/// there is none.
	/// </summary>
	internal string GetTeammateName(Player player)
	{
		if (TryGetTeam(player.TeamID, out var team))
		{
			for (int i = 0; i < team.Players.Count; i++)
			{
				if (team.Players[i] != player)
				{
					return team.Players[i].data.playerName;
				}
			}
		}
		return "";
	}
}
