/*
 * Sets up a shooting range scene: with a Steam lobby it joins or creates a hidden online room
 * named after the lobby, otherwise it plays in Photon's offline mode, and once a room is joined
 * the local player is spawned at the first child's position and rotation.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class GM_ShootingRange : MonoBehaviourPunCallbacks
{
	private IEnumerator Start()
	{
		TimeOfDay.timeOfDay = 0.5f;
		if (PhotonServerConnector.SteamLobby != null)
		{
			// A lobby with other members joins the existing room; if that join fails,
			// OnJoinRoomFailed creates the room instead.
			if (PhotonServerConnector.SteamLobby.NumberOfMembers > 1)
			{
				PhotonNetwork.OfflineMode = false;
				PhotonNetwork.JoinRoom(PhotonServerConnector.SteamLobby.CurrentLobby.ToString(), null);
			}
			else
			{
				PhotonNetwork.OfflineMode = false;
				PhotonNetwork.CreateRoom(PhotonServerConnector.SteamLobby.CurrentLobby.ToString(), new RoomOptions
				{
					IsVisible = false
				}, null, null);
			}
		}
		else
		{
			if (PhotonNetwork.IsConnected)
			{
				PhotonNetwork.Disconnect();
				// Offline mode is switched on only after the client has fully disconnected.
				while (PhotonNetwork.NetworkClientState != ClientState.Disconnected)
				{
					yield return null;
				}
			}
			PhotonNetwork.OfflineMode = true;
			// Creating the offline room joins it at once, and OnJoinedRoom spawns the player.
			PhotonNetwork.CreateRoom("Some Name", null, null, null);
		}
	}

	public override void OnJoinRoomFailed(short returnCode, string message)
	{
		base.OnJoinRoomFailed(returnCode, message);
		PhotonNetwork.CreateRoom(PhotonServerConnector.SteamLobby.CurrentLobby.ToString(), new RoomOptions
		{
			IsVisible = false
		}, null, null);
	}

	public override void OnJoinedRoom()
	{
		base.OnJoinedLobby();
		this.Connected();
	}

	private void Connected()
	{
		PlayerHandler.instance.SpawnPlayer(default(Vector3));
		Player.localplayer.transform.position = base.transform.GetChild(0).position;
		Player.localplayer.SetRotation(base.transform.GetChild(0).localEulerAngles);
	}
}
