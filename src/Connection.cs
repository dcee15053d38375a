/*
 * Sets up Photon networking and connects to a fixed region, unless the client is already in a
 * room. Once connected to the master server it joins a random room, and if none is available it
 * creates an open, visible room for up to 20 players. On joining it sets the local nickname from
 * saved prefs, invokes OnJoinedRoomAction and shows a notification. Awake stores the instance as a
 * static singleton.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using TMPro;
using ExitGames.Client.Photon;
using System;
using PlayFab.ClientModels;
using PlayFab;

public class Connection : MonoBehaviourPunCallbacks
{
    public static Connection instance;
    public UnityEngine.Events.UnityEvent joinedRoomEvent;
    public Action OnJoinedRoomAction;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // An existing room means networking is already running, so none of the setup or connect
        // calls are repeated.
        if (PhotonNetwork.CurrentRoom != null)
        {
            return;
        }

        PhotonNetwork.ServerPortOverrides = PhotonPortDefinition.AlternativeUdpPorts;
        PhotonNetwork.CrcCheckEnabled = true;
        PhotonNetwork.NetworkingClient.LoadBalancingPeer.DisconnectTimeout = 30 * 1000;
        PhotonNetwork.SendRate = 15;
        PhotonNetwork.SerializationRate = 15;

        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.ConnectToRegion("ru");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void JoinRandomRoom()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        // A failed explicit join falls back to a random join. If that also fails,
        // OnJoinRandomFailed creates a new room.
        JoinRandomRoom();
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("ConnectedToMaster");
        Debug.Log("Joinging Random room");
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        var options = new RoomOptions();
        options.MaxPlayers = 20;
        options.IsOpen = true;
        options.IsVisible = true;
        // A random numeric suffix makes it unlikely that two clients pick the same room name.
        PhotonNetwork.CreateRoom("Room: " + UnityEngine.Random.Range(0, int.MaxValue).ToString(), options);
    }

    public override void OnJoinedRoom()
    {
        // In offline mode the logging, nickname, join action and notification are all skipped.
        if (PhotonNetwork.OfflineMode)
        {
            return;
        }
        Debug.Log("Room joined successfully");
        Debug.Log(PhotonNetwork.CloudRegion);

        // Falls back to "Player" when no name has been saved.
        PhotonNetwork.LocalPlayer.NickName = PlayerPrefs.GetString("PlayerName", "Player");

        OnJoinedRoomAction?.Invoke();

        NotificationHandler.instance.PlayNotification("CONNECTED", 2);
    }

    public override void OnPlayerEnteredRoom(Photon.Realtime.Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);
    }
}
