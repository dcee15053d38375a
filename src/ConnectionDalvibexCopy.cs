/*
 * Manages the Photon connection for a region taken from settings, or from the Steam lobby when
 * that lobby reports a region. Update reconnects once the client has stayed disconnected for more
 * than a second, and AddDC pushes that retry further out. After connecting to the master server,
 * control passes to PhotonServerConnector. A failed random join creates a new room of up to 22
 * players and logs a Playstream event, and a failed room creation stops the connector's search.
 */
using System;
using System.Collections.Generic;
using Landfall.Playfab;
using Landfall.Settings;
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
using TMPro;
using ExitGames.Client.Photon;
using Photon.Realtime;

public class ConnectionDalvibexCopy : MonoBehaviourPunCallbacks
{
    public static ConnectionDalvibexCopy instance;
    public UnityEngine.Events.UnityEvent joinedRoomEvent;
    private float disconnectedTimer;
    public Action OnJoinedRoomAction;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PhotonNetwork.ServerPortOverrides = PhotonPortDefinition.AlternativeUdpPorts;
        PhotonNetwork.CrcCheckEnabled = true;
        PhotonNetwork.NetworkingClient.LoadBalancingPeer.DisconnectTimeout = 30 * 1000;
        PhotonNetwork.SendRate = 15;
        PhotonNetwork.SerializationRate = 15;
        
        ConnectToSelectedRegion();
    }
    void Update()
    {
        // The timer only accumulates while the state is exactly Disconnected. Any other state,
        // connecting included, resets it to zero.
        if (PhotonNetwork.NetworkClientState == ClientState.Disconnected)
        {
            disconnectedTimer += Time.deltaTime;
            // The timer is not reset here. It only returns to zero once the client state leaves
            // Disconnected.
            if (disconnectedTimer > 1)
            {
                ConnectToSelectedRegion();
            }
        }
        else
        {
            disconnectedTimer = 0;
        }
    }

    /// <summary>
    /// Subtracting from the timer delays the next reconnect. For example, AddDC(4) at a timer of 0
    /// means a retry only after about 5 seconds of continuous disconnection.
    /// </summary>
    public void AddDC(float time)
    {
        disconnectedTimer -= time;
    }

    private void DoConnect()
    {
    }

    public static void ConnectToSelectedRegion()
    {
        string region = SettingsHandler.Q<RegionSetting>("setting_region").GetRegionToken();
        // A region reported by the Steam lobby takes priority over the region chosen in settings.
        if (PhotonServerConnector.SteamLobby != null && PhotonServerConnector.SteamLobby.GetRegion() != null)
        {
            region = PhotonServerConnector.SteamLobby.GetRegion();
        }
        Debug.Log("Connecting To Region: " + region);

        // Any current connection is dropped before connecting to the chosen region.
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.Disconnect();
        }
        
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.ConnectToRegion(region);
    }

    public static void ConnectToSpecificRegion(string region)
    {
        Debug.Log("Connecting To Region: " + region);
        
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.Disconnect();
        }
        
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.ConnectToRegion(region);
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        // Failed joins are only logged. The automatic retry in Update covers disconnection, not
        // join failures.
        Debug.LogError("Joined room FAILED, " + returnCode + " :  " + message);
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        FindObjectOfType<PhotonServerConnector>().StopSearch();
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("ConnectedToMaster: " + PhotonNetwork.CloudRegion);
       PhotonServerConnector.Instance.OnConnectedToPhoton();
    } 

    public override void OnJoinRandomFailed(short returnCode, string message)
    {

        var options = new RoomOptions();
        options.MaxPlayers = 22;
        options.IsOpen = true;
        options.IsVisible = true;
        PhotonNetwork.CreateRoom("Room: " + UnityEngine.Random.Range(0, int.MaxValue).ToString(), options);

        // The event is sent with an empty dictionary, so it carries no extra fields.
        PlayfabHandler.SendPlaystreamEvent("creating_new_room", new Dictionary<string, string>());
    }

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.OfflineMode)
        {
            return;
        }
        Debug.Log("Room joined successfully" + PhotonNetwork.CurrentRoom.Name);
        Debug.Log(PhotonNetwork.CloudRegion);
        OnJoinedRoomAction?.Invoke();

        // The null-conditional call means the notification is skipped when no NotificationHandler
        // instance exists.
        NotificationHandler.instance?.PlayNotification("CONNECTED", 2);
    }

    public override void OnPlayerEnteredRoom(Photon.Realtime.Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);
    }
}
