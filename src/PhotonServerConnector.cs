/*
 * Runs main-menu matchmaking. It keeps a static SteamLobby that outlives the scene, copies the
 * local colour and armour choice into both the Steam lobby and Photon player properties, and shows
 * the partner's name, readiness, colours and pose. Once Photon reaches the master server, it waits
 * for Steam login and then creates or refreshes the lobby. Play starts a search with a fade, which
 * Update cancels after ten seconds without a connection; StartGame joins a random room, and the
 * joined-room event loads scene 1. ValidateRegion can reconnect to another region and defers a
 * callback to OnConnectedToPhoton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Landfall;
using Landfall.Network;
using Landfall.Playfab;
using Landfall.Poses;
using Landfall.UI.MainMenu;
using Photon.Pun;
using Photon.Realtime;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonServerConnector : MonoBehaviourPunCallbacks
{
    [SerializeField] Transform headPosLocalPlayer;
    [SerializeField] Transform headPosOtherPlayer;
    [SerializeField] MainMenuPageHandler _pageHandler;

    /// <summary>
    /// The other lobby member shown as partner. It is static so AddProgressForFriend can reach it
    /// without an instance, and SteamLobbyPlayersChanged sets or clears it.
    /// </summary>
    static SteamPlayerWrapper m_KnightFriend;

    public static string PlayerName { get; private set; }

    public string CurrentRegion { get; set; }
    public static SteamLobby SteamLobby { get; private set; }
    public static PhotonServerConnector Instance { get; private set; }

    public Landfall.TeamColorable[] teamColorables;

    public KnightVisuals localArmorKnight;
    public KnightVisuals otherArmorKnight;
    [SerializeField] Button m_PlayButton;
    [SerializeField] Button m_LeaveButton;
    [SerializeField] Button m_InviteButton;
    [SerializeField] Image m_P1Image;
    [SerializeField] Image m_P2Image;

    [SerializeField] GameObject m_FriendGhostObject;
    [SerializeField] GameObject m_FriendJoinedObject;
    [SerializeField] TextMeshProUGUI m_P2NameText;

    bool m_StartedGame;

    Dictionary<CSteamID, byte[]> m_FriendImageDic;

    int m_SelectedColour;
    int m_SelectedArmor;

    /// <summary>
    /// Unscaled time at which Steam was last seen logging off. A nonzero value tells
    /// OnConnectedToMaster to build a fresh SteamLobby, which then resets it to zero.
    /// </summary>
    private float m_TimeSteamDisconnect;

    /// <summary>
    /// Login state from the previous frame, which Update compares against to detect a switch.
    /// </summary>
    private bool m_SteamLoggedOn;

    private void Awake()
    {
        Instance = this;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        InitListeners();
        InitReferences();
        m_StartedGame = false;          
        // A SteamLobby left from an earlier scene is handed to this new instance and reactivated.
        // The leave button shows only when that lobby holds more than one member.
        if (SteamLobby != null)
        {
            SteamLobby.IsActive = true;
            SteamLobby.AssignNewServerHandler(this);
            m_LeaveButton.gameObject.SetActive(SteamLobby.NumberOfMembers > 1);
        }
    }

    void Start()
    {
        // Fixed name used until CheckForSteam replaces it with the Steam persona name.
        PlayerName = "Jorin";
        // On a first visit, a lobby is created and opened and the current customisation is
        // published. When one already exists, it is readied, reopened, and the pose is updated for
        // the known partner.
        if (SteamLobby == null)
        {
            SteamLobby = new SteamLobby(this);
            m_LeaveButton.gameObject.SetActive(false);
            SteamLobby.OpenLobby();
            SteamLobby.UpdateCustomization(m_SelectedColour, m_SelectedArmor);
        }
        else
        {
            SteamLobby.ReadyUp(true);
            SteamLobby.OpenLobby();
            UpdateFriendPose();
        }
    }

    public static void AddProgressForFriend()
    {
        // Only acts when a partner is set.
        if(m_KnightFriend != null)
        {
            FriendProgressHandler.Instance.AddProgress(m_KnightFriend.SteamID, 
                FriendProgressHandler.Instance.GetFriendProgress(m_KnightFriend.SteamID).Progress++);
        }
    }

    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();

        PhotonNetwork.NickName = PlayerName;

        // Stored for ValidateRegion, which checks requested regions against it.
        CurrentRegion = PhotonNetwork.CloudRegion;  
        if(m_TimeSteamDisconnect > 0)
        {
            SteamLobby = new SteamLobby(this);
            m_TimeSteamDisconnect = 0;
        }
        // Lobby setup needs Steam logged on, so ShowGameLobby runs only after the coroutine sees
        // BLoggedOn return true.
        StartCoroutine(WaitForSteamLogin(ShowGameLobby));
    }

    void InitReferences()
    {
        m_FriendImageDic = new Dictionary<CSteamID, byte[]>();
    }

    void InitListeners()
    {
        m_PlayButton.onClick.AddListener(OnPlayGameClicked);
        m_LeaveButton.onClick.AddListener(OnLeaveLobbyClicked);
        FindObjectOfType<SelectColorUI>().AddOnColourChangeAction(OnColourChange);
        // OnGameFound is raised through the connection object's joined-room action.
        ConnectionDalvibexCopy.instance.OnJoinedRoomAction += OnGameFound;
    }

    public void ChangedLocalArmorType(int armorIndex)
    {
        m_SelectedArmor = armorIndex;
        localArmorKnight.SetArmorIndex(armorIndex);
        if (SteamLobby != null) {
            SteamLobby.UpdateCustomization(m_SelectedColour, m_SelectedArmor);
        }
    }

    public void UpdatePhotonKeys(string lobby)
    {
        // Skipped entirely unless Photon is connected and ready, so this must be called again
        // after connecting, as OnConnectedToPhoton does. Colour and armour go out as strings, and
        // the lobby id as the group value.
        if (PhotonNetwork.IsConnectedAndReady)
        {
            Hashtable colourProp = new Hashtable()
                    {
                        {KnightFallKeys.HASH_GROUP_ID_KEY, lobby },
                        { KnightFallKeys.HASH_COLOUR_KEY, GetUserColour().ToString()},
                        { KnightFallKeys.HASH_ARMOR_KEY, GetUserArmor().ToString()}
                    };

            PhotonNetwork.LocalPlayer.SetCustomProperties(colourProp);

            Debug.Log("Updated Photon Keys: " + PhotonNetwork.LocalPlayer.CustomProperties.ToStringFull());
        }
    }

    void ChangedRemoteArmorType(int armorIndex)
    {
        otherArmorKnight.SetArmorIndex(armorIndex);
    }

    void OnColourChange(int newColour)
    {
        m_SelectedColour = newColour;
        if(SteamLobby != null)
        {
            SteamLobby.UpdateCustomization(m_SelectedColour, m_SelectedArmor);
        }
    }

    void OnLeaveLobbyClicked()
    {
        SteamLobby.LeaveLobby();
        UpdatePlayerImages();
    }

    void OnGameFound()
    {
        // Clears the lobby's ready and play flags and gives it the room name before Photon loads
        // scene index 1.
        SteamLobby.ReadyUp(false);
        SteamLobby.PlayedClicked(false);
        SteamLobby.JoinedRoom(PhotonNetwork.CurrentRoom.Name);
        PhotonNetwork.LoadLevel(1);
    }

    bool searching;

    float connectingFor;

    private void Update()
    {
        // The timer grows only while Photon is disconnected during a search, and only
        // OnPlayGameClicked resets it. Past ten seconds the search is stopped.
        if(!PhotonNetwork.IsConnected && searching)
        {
            connectingFor += Time.deltaTime;
            if(connectingFor > 10f)
            {
                StopSearch();
            }
        }

        // Compared against last frame's state, so the log and the disconnect timestamp happen once
        // per switch rather than every frame.
        if(m_SteamLoggedOn != SteamUser.BLoggedOn())
        {
            Debug.Log("LoginStatusSwitched!");
            if (!SteamUser.BLoggedOn())
            {
                m_TimeSteamDisconnect = Time.unscaledTime;
            }
            else{
                Debug.Log("Steam Logged On!");
            }
        }
        m_SteamLoggedOn = SteamUser.BLoggedOn();
        // Nameplates are submitted every frame while the main page is shown and Steam is logged
        // on. The partner's plate is added only when a partner is set.
        if (m_SteamLoggedOn && _pageHandler.currentPage != null && _pageHandler.currentPage is MainMenuMainPage)
        {
            NamePlateHandler.instance.AddNameplateData(headPosLocalPlayer.position, SteamFriends.GetPersonaName());
            if (m_KnightFriend != null)
            {
                NamePlateHandler.instance.AddNameplateData(headPosOtherPlayer.position, m_KnightFriend.PlayerName);
            }
        }
    }

    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        base.OnRoomListUpdate(roomList);
        string roomInfo = "Rooms: " + roomList.Count;
        // Logging only; no state changes.
        foreach (RoomInfo item in roomList)
        {
            roomInfo += item.Name + "\n" + item.IsOpen + " : " + item.IsVisible + 
                        "\nMaxPlayers: " + item.MaxPlayers + "\nPlayerCount: " + item.PlayerCount;
        }
        Debug.Log(roomInfo);
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        base.OnDisconnected(cause);
        // A disconnect mid-search ends the search at once instead of waiting for the ten-second
        // timeout.
        if (searching)
        {
            StopSearch();
        }
    }

    public void StopSearch()
    {
        TransistionHandler.FadeOut(null);
        // Clearing both flags lets a later Play click search again and lets StartGame join again.
        searching = false;
        m_StartedGame = false;
    }

    private void OnPlayGameClicked()
    {
        // Ignored while a search runs, or when the lobby reports the party not ready.
        if (searching) return;
        if (!SteamLobby.IsPartyReady())
            return;

        // The lobby is told of the click. Joining a room is done by StartGame, not here.
        SteamLobby.PlayedClicked(true);

        searching = true;
        connectingFor = 0;
        TransistionHandler.FadeIn(null, "Searching...");
        UpdatePlayerImages();
    }

    void ShowGameLobby()
    {
        // Creates a Steam lobby when not inside one, otherwise refreshes the current one. After
        // that, it takes the Steam name and reads the friend file.
        if (!SteamLobby.IsInsideLobby)
        {
            SteamLobby.CreateLobby();
        }
        else
        {
            Debug.Log("Still in lobby: " + SteamLobby.CurrentLobby);
            SteamLobby.Refresh();
        }
        CheckForSteam();
        UpdatePlayerImages();
    }

    void UpdatePlayerImages()
    {
        // Green when the lobby marks the local player ready, red otherwise.
        m_P1Image.color = SteamLobby.IsReady ? Color.green : Color.red;
    }

    void CheckForSteam()
    {
        // Without an initialised Steam manager, the name stays as it was and the friend file is
        // not read.
        if (!SteamManager.Initialized)
        {
            SteamNotInit();
            return;
        }

        PlayerName = SteamFriends.GetPersonaName();
        PhotonNetwork.NickName = PlayerName;

        SteamStorageHandler.Instance.ReadFriendFile();
    }

    void SteamNotInit()
    {
        Debug.LogError("Steam not init!");
    }

    /// <summary>
    /// Callback stored by ValidateRegion for a reconnect. OnConnectedToPhoton runs it once and then
    /// clears it.
    /// </summary>
    System.Action m_OnConnected;


    public void OnConnectedToPhoton()
    {
        // Publishes the Photon keys with the current lobby id, runs and drops the pending region
        // callback, then records the cloud region on the lobby.
        UpdatePhotonKeys(SteamLobby.CurrentLobby.ToString());
        m_OnConnected?.Invoke();
        m_OnConnected = null;
        if(SteamLobby != null)
        {
            SteamLobby.SetRegion(PhotonNetwork.CloudRegion);
        }
        Debug.Log(PhotonNetwork.LocalPlayer.CustomProperties.ToStringFull());
    }

    public void SetRegionDropdownActive(bool isMaster)
    {

    }

    public bool ValidateRegion(string region, bool tryConnect, Action OnConnected) {
        // Passes when the current region contains the requested one as a substring, and fails
        // whenever the current region is null. On failure with tryConnect, the callback is stored
        // and a connection to the requested region starts. The method still returns false at once;
        // the callback runs later from OnConnectedToPhoton.
        if (CurrentRegion == null || !CurrentRegion.Contains(region))
        {
            if (tryConnect)
            {
                m_OnConnected = OnConnected;
                Debug.Log("WRONG REGION CONNECTIONG AGAIN: " + region + " Current: " + CurrentRegion);
                ConnectionDalvibexCopy.instance.AddDC(30);
                ConnectionDalvibexCopy.ConnectToSpecificRegion(region);
            }
            return false;
        }

        return true;
    }

    public void SetLeaveLobbyButtonActive(bool b)
    {
        m_LeaveButton.gameObject.SetActive(b);
    }

    public void SteamLobbyChanged(string msg)
    {
        Debug.Log("Steam Lobby: " + msg);
    }


    public void SteamLobbyPlayersChanged(List<SteamPlayerWrapper> otherPlayers)
    {
        // Only the first other player becomes the partner. If the local player is master, its own
        // colour is the host colour and the partner's is the client colour, and the other way
        // round otherwise. With nobody else present, both preview colours are the local choice and
        // the invite button is shown.
        m_KnightFriend = null;
        if (otherPlayers.Count > 0)
        {
            m_KnightFriend = otherPlayers[0];
            m_FriendGhostObject.SetActive(false);
            m_FriendJoinedObject.SetActive(true);
            m_P2Image.color = otherPlayers[0].Ready ? Color.green : Color.red;
            m_P2NameText.text = otherPlayers[0].PlayerName;
            int hostCol = SteamLobby.IsMaster ? m_SelectedColour : otherPlayers[0].Colour;
            int clientCol = SteamLobby.IsMaster ? otherPlayers[0].Colour : m_SelectedColour;

            int armorIndex = otherPlayers[0].Armor;

            SetPreviewColors(hostCol, clientCol);
            ChangedRemoteArmorType(armorIndex);
        }
        else
        {
            m_FriendGhostObject.SetActive(true);
            m_FriendJoinedObject.SetActive(false);
            m_P2NameText.text = "";
            SetPreviewColors(m_SelectedColour, m_SelectedColour);
        }
        // Runs after m_KnightFriend is updated, so the pose tier uses the new partner, or pose 0
        // when there is none.
        UpdateFriendPose();

        m_InviteButton.gameObject.SetActive(otherPlayers.Count == 0);
    }

    void UpdateFriendPose()
    {
        Poseable locPose = localArmorKnight.GetComponent<Poseable>();
        if (m_KnightFriend == null)
        {
            locPose.ChangePose(0);
            return;
        }

        // The same tier, derived from the partner's stored progress, is applied to both knights.
        byte friendProg = FriendProgressHandler.Instance.GetFriendProgress(m_KnightFriend.SteamID).Progress;
        Debug.Log("Progress for: " + m_KnightFriend.PlayerName + " Is: " + friendProg);
        Poseable poseFriend = m_FriendJoinedObject.GetComponent<Poseable>();

        int tier = GetPoseTier(friendProg);
        locPose.ChangePose(tier);
        poseFriend.ChangePose(tier);
    }

    int GetPoseTier(int progress)
    {
        // Tiers step every two points: 0 gives 0, 1 gives 1, 2–3 give 2, up to 8–9 giving 5, and
        // 10 or more returns int.MaxValue. For example, progress 5 fails the checks below 2 and 4,
        // then passes below 6 and returns 3.
        if(progress == 0) return 0;
        if (progress < 2) return 1;
        if (progress < 4) return 2;
        if (progress < 6) return 3;
        if (progress < 8) return 4;
        if (progress < 10) return 5;

        return int.MaxValue;
    }

    public void SetPreviewColors(int c1, int c2)
    {
        // Both indices must be valid for ColorDatabase colors. c1 and c2 become the first and
        // second colours on every non-null colourable.
        Color a = ColorDatabase.Instance.colors[c1];
        Color b = ColorDatabase.Instance.colors[c2];

        foreach (var item in teamColorables)
        {
            if (item != null)
            {
                item.SetColor(a, b);
            }
        }
    }

    public void SetMatchModeDropdownActive(bool isMaster)
    {
    }

    public void StartGame()
    {
        // Prevents joining twice; only StopSearch clears the flag.
        if (m_StartedGame) return;
        Debug.Log("Starting Game!");

        // Joins any open room with no property filter and no expected player count, using FillRoom
        // matchmaking.
        PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, null, string.Empty);   
        
        m_StartedGame = true;
        PlayfabHandler.SendPlaystreamEvent("searching_for_game", new Dictionary<string, string>());
    }

    public void OnStartSearching()
    {
        OnPlayGameClicked();
    }

    public string GetUserID()
    {
        return PlayerName;
    }

    public int GetUserColour()
    {
        return m_SelectedColour;
    }

    public int GetUserArmor()
    {
        return m_SelectedArmor;
    }

    public void ForceJoinRoom(string roomName)
    {
        Debug.Log("Force joining room: " + roomName);
        PhotonNetwork.JoinRoom(roomName);
    }

    public static SteamLobby GetSteamLobby()
    {
        return SteamLobby;
    }

    public void CreateSteamLobbyDelayed()
    {
        // Leaves the current lobby, then after five real-time seconds ShowGameLobby creates a new
        // one if the lobby reports not being inside one.
        SteamLobby.LeaveLobby();
        StartCoroutine(DelayedCoroutineWait(ShowGameLobby));
    }

    IEnumerator WaitForSteamLogin(Action a)
    {
        // Polls once per frame and never finishes if Steam stays logged off.
        while (!SteamUser.BLoggedOn())
        {
            yield return null;
        }

        a?.Invoke();
    }

    IEnumerator DelayedCoroutineWait(Action a)
    {
        // A realtime wait, so the time scale does not stretch it.
        yield return new WaitForSecondsRealtime(5);

        a?.Invoke();
    }
}
