/*
 * Groups players under one team ID; a team is always created with its first player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Team
{
	public ulong TeamID { get; private set; }

	public List<Player> Players { get; private set; }

	public Team(ulong teamID, Player p)
	{
		TeamID = teamID;
		Players = new List<Player>();
		Players.Add(p);
	}

	public void AddPlayer(Player p)
	{
		Players.Add(p);
	}

	/// <summary>
	/// Returns two colours: a lone player's twice, otherwise the first two players'; an empty team
	/// throws.
	/// </summary>
	public int[] GetTeamColours()
	{
		if (Players.Count == 0)
		{
			throw new Exception("No players in team!");
		}
		if (Players.Count == 1)
		{
			return new int[2]
			{
				Players[0].GetPrimaryColour(),
				Players[0].GetPrimaryColour()
			};
		}
		return new int[2]
		{
			Players[0].GetPrimaryColour(),
			Players[1].GetPrimaryColour()
		};
	}
}
