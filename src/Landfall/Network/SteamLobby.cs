using System;
using System.Collections.Generic;
using Photon.Pun;
using Steamworks;
using UnityEngine;

namespace Landfall.Network;

/// <summary>
/// The party: a friends-only Steam lobby. Every member publishes its name, Photon id, colour,
/// armour, ready and played-clicked flags, region and match room as member data; the owner (the
/// master) also publishes its region as lobby data, which the others follow. Changes are reported
/// to the menu's PhotonServerConnector. Once the party is ready and every member has clicked
/// play, the master starts the search and the others join the room the master lands in.
/// </summary>
public class SteamLobby
{
    /// <summary>The app id friends running this game report.</summary>
    public static readonly AppId_t GAME_APPID = new AppId_t(480);

    const int MAX_MEMBERS = 2;
    const string KEY_NAME = "name";
    const string KEY_PHOTON = "photon";
    const string KEY_COLOUR = "colour";
    const string KEY_ARMOR = "armor";
    const string KEY_READY = "ready";
    const string KEY_PLAYED = "played";
    const string KEY_REGION = "region";
    const string KEY_ROOM = "room";

    // A new SteamLobby (the connector makes one after Steam logged off) retires the previous one
    // and keeps its looks and region.
    static SteamLobby s_Current;

    PhotonServerConnector m_Connector;
    readonly IDisposable[] m_Callbacks;
    readonly CallResult<LobbyCreated_t> m_OnCreated;

    int m_Colour;
    int m_Armor;
    bool m_Ready = true;
    bool m_PlayedClicked;
    string m_Region;
    bool m_Pending;
    bool m_StartPending;
    string m_FollowedRoom;
    string m_FollowedRegion;

    public SteamLobby(PhotonServerConnector connector)
    {
        if (s_Current != null)
        {
            (m_Colour, m_Armor, m_Region) = (s_Current.m_Colour, s_Current.m_Armor, s_Current.m_Region);
            s_Current.Retire();
        }
        s_Current = this;
        m_Connector = connector;
        IsActive = true;
        m_Callbacks = new IDisposable[]
        {
            Callback<LobbyEnter_t>.Create(OnLobbyEnter),
            Callback<LobbyChatUpdate_t>.Create(OnChatUpdate),
            Callback<LobbyDataUpdate_t>.Create(OnDataUpdate),
            Callback<GameLobbyJoinRequested_t>.Create(OnJoinRequested),
        };
        m_OnCreated = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
    }

    /// <summary>False while the player is away from the menu; the connector is not called then.</summary>
    public bool IsActive { get; set; }
    public CSteamID CurrentLobby { get; private set; }
    public bool IsInsideLobby => CurrentLobby.IsValid();
    public bool IsReady => m_Ready;
    public bool IsMaster => !IsInsideLobby || SteamMatchmaking.GetLobbyOwner(CurrentLobby) == SteamUser.GetSteamID();
    public int NumberOfMembers => IsInsideLobby ? SteamMatchmaking.GetNumLobbyMembers(CurrentLobby) : 0;

    bool Live => IsActive && m_Connector != null;

    public void AssignNewServerHandler(PhotonServerConnector connector) => m_Connector = connector;

    /// <summary>Back in the menu (so in no match room): the connector is shown the lobby.</summary>
    public void OpenLobby()
    {
        IsActive = true;
        Refresh();
    }

    public void CreateLobby()
    {
        if (IsInsideLobby || m_Pending) return;
        if (!SteamManager.Initialized)
        {
            Message("Steam is not running, no lobby");
            return;
        }
        m_Pending = true;
        m_OnCreated.Set(SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypeFriendsOnly, MAX_MEMBERS));
    }

    /// <summary>Leaves the party; the connector then builds a new lobby of one.</summary>
    public void LeaveLobby()
    {
        if (!IsInsideLobby) return;
        LeaveQuietly();
        Dropped("Left the lobby");
    }

    /// <summary>Publishes the local member's data (as in the menu) and shows the lobby to the connector.</summary>
    public void Refresh()
    {
        if (!IsInsideLobby) return;
        Publish();
        SteamMatchmaking.RequestLobbyData(CurrentLobby);
        if (!Live) return;
        m_Connector.UpdatePhotonKeys(CurrentLobby.ToString());
        m_Connector.SetLeaveLobbyButtonActive(NumberOfMembers > 1);
        m_Connector.SteamLobbyPlayersChanged(OtherPlayers());
    }

    public void UpdateCustomization(int colour, int armor)
    {
        m_Colour = colour;
        m_Armor = armor;
        SetMember(KEY_COLOUR, colour.ToString());
        SetMember(KEY_ARMOR, armor.ToString());
        if (IsInsideLobby && Live) m_Connector.UpdatePhotonKeys(CurrentLobby.ToString());
    }

    public void ReadyUp(bool ready)
    {
        m_Ready = ready;
        SetMember(KEY_READY, Flag(ready));
    }

    public void PlayedClicked(bool clicked)
    {
        m_PlayedClicked = clicked;
        m_StartPending = false;
        m_FollowedRoom = null;
        SetMember(KEY_PLAYED, Flag(clicked));
        if (clicked) CheckStart();
    }

    /// <summary>The local player found a match room; the others follow the master there.</summary>
    public void JoinedRoom(string room)
    {
        SetMember(KEY_ROOM, room ?? "");
        IsActive = false;
    }

    public void LeftRoom(string room) => SetMember(KEY_ROOM, "");

    public void WentToShootingRange()
    {
        SetMember(KEY_ROOM, "");
        IsActive = false;
    }

    /// <summary>Every member is ready (in the menu, not in a game); without a lobby, the local flag.</summary>
    public bool IsPartyReady() => IsInsideLobby ? Members().TrueForAll(m => Data(m, KEY_READY) == "1") : m_Ready;

    /// <summary>The local player's region; "eu/*" is kept as the token "eu".</summary>
    public void SetRegion(string region)
    {
        m_Region = string.IsNullOrEmpty(region) ? null : region.Split('/')[0];
        if (!IsInsideLobby || m_Region == null) return;
        SetMember(KEY_REGION, m_Region);
        if (IsMaster) SteamMatchmaking.SetLobbyData(CurrentLobby, KEY_REGION, m_Region);
        else FollowRegion();
    }

    /// <summary>The master's region, or null outside a lobby or before the master published one.</summary>
    public string GetRegion()
    {
        string region = IsInsideLobby ? SteamMatchmaking.GetLobbyData(CurrentLobby, KEY_REGION) : "";
        return string.IsNullOrEmpty(region) ? null : region;
    }

    public void InviteFriend(CSteamID friend)
    {
        string name = SteamFriends.GetFriendPersonaName(friend);
        bool sent = IsInsideLobby && SteamMatchmaking.InviteUserToLobby(CurrentLobby, friend);
        Message(sent ? "Invited " + name : "Could not invite " + name);
    }

    void OnLobbyCreated(LobbyCreated_t result, bool ioFailure)
    {
        if (ioFailure || result.m_eResult != EResult.k_EResultOK)
        {
            m_Pending = false;
            Dropped("Could not create a lobby: " + result.m_eResult);
        }
    }

    void OnLobbyEnter(LobbyEnter_t entered)
    {
        m_Pending = false;
        CSteamID lobby = new CSteamID(entered.m_ulSteamIDLobby);
        EChatRoomEnterResponse response = (EChatRoomEnterResponse)entered.m_EChatRoomEnterResponse;
        if (response != EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
        {
            if (!IsInsideLobby) Dropped("Could not enter lobby " + lobby + ": " + response);
            return;
        }
        if (IsInsideLobby && CurrentLobby != lobby) LeaveQuietly();
        CurrentLobby = lobby;
        m_FollowedRegion = null;
        if (IsMaster && m_Region != null) SteamMatchmaking.SetLobbyData(CurrentLobby, KEY_REGION, m_Region);
        Message("Entered lobby " + lobby + " (" + NumberOfMembers + " members)");
        Refresh();
        FollowRegion();
    }

    void OnChatUpdate(LobbyChatUpdate_t update)
    {
        if (update.m_ulSteamIDLobby != CurrentLobby.m_SteamID) return;
        CSteamID user = new CSteamID(update.m_ulSteamIDUserChanged);
        bool entered = (update.m_rgfChatMemberStateChange & (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered) != 0;
        Message(SteamFriends.GetFriendPersonaName(user) + (entered ? " joined the lobby" : " left the lobby"));
        if (!Live) return;
        m_Connector.SetLeaveLobbyButtonActive(NumberOfMembers > 1);
        m_Connector.SteamLobbyPlayersChanged(OtherPlayers());
    }

    void OnDataUpdate(LobbyDataUpdate_t update)
    {
        if (!IsInsideLobby || update.m_ulSteamIDLobby != CurrentLobby.m_SteamID) return;
        if (update.m_bSuccess == 0 || NumberOfMembers == 0)
        {
            CurrentLobby = CSteamID.Nil;
            Dropped("The lobby is gone");
            return;
        }
        // An owner who took over from a leaving master publishes its own region.
        if (IsMaster && m_Region != null && GetRegion() != m_Region)
        {
            SteamMatchmaking.SetLobbyData(CurrentLobby, KEY_REGION, m_Region);
        }
        if (!Live) return;
        m_Connector.SteamLobbyPlayersChanged(OtherPlayers());
        FollowRegion();
        FollowMaster();
        CheckStart();
    }

    void OnJoinRequested(GameLobbyJoinRequested_t request)
    {
        if (!request.m_steamIDLobby.IsValid() || request.m_steamIDLobby == CurrentLobby) return;
        Message("Joining the lobby of " + SteamFriends.GetFriendPersonaName(request.m_steamIDFriend));
        LeaveQuietly();
        m_Pending = true;
        SteamMatchmaking.JoinLobby(request.m_steamIDLobby);
    }

    /// <summary>The master starts the search once the party is ready and all clicked play.</summary>
    void CheckStart()
    {
        bool allClicked = IsInsideLobby ? Members().TrueForAll(m => Data(m, KEY_PLAYED) == "1") : m_PlayedClicked;
        if (!allClicked || !IsPartyReady())
        {
            m_StartPending = false;
            return;
        }
        if (!Live || !IsMaster || m_StartPending) return;
        m_StartPending = true;
        string region = GetRegion() ?? m_Connector.CurrentRegion;
        // On a wrong region the connector reconnects and calls StartGame once connected.
        if (region == null || m_Connector.ValidateRegion(region, true, m_Connector.StartGame))
        {
            m_Connector.StartGame();
        }
    }

    /// <summary>A member who clicked play joins the room the master has entered.</summary>
    void FollowMaster()
    {
        if (!Live || IsMaster || !m_PlayedClicked || PhotonNetwork.InRoom) return;
        string room = Data(SteamMatchmaking.GetLobbyOwner(CurrentLobby), KEY_ROOM);
        if (room.Length == 0 || room == m_FollowedRoom) return;
        m_FollowedRoom = room;
        m_Connector.ForceJoinRoom(room);
    }

    /// <summary>A member other than the master moves to the master's region (once per region).</summary>
    void FollowRegion()
    {
        string region = GetRegion();
        if (!Live || IsMaster || region == null || region == m_FollowedRegion) return;
        if (!PhotonNetwork.IsConnectedAndReady || PhotonNetwork.InRoom) return;
        m_FollowedRegion = region;
        m_Connector.ValidateRegion(region, true, null);
    }

    void Publish()
    {
        SetMember(KEY_NAME, SteamFriends.GetPersonaName());
        SetMember(KEY_PHOTON, PhotonNetwork.LocalPlayer?.UserId ?? "");
        SetMember(KEY_COLOUR, m_Colour.ToString());
        SetMember(KEY_ARMOR, m_Armor.ToString());
        SetMember(KEY_READY, Flag(m_Ready));
        SetMember(KEY_PLAYED, Flag(m_PlayedClicked));
        SetMember(KEY_REGION, m_Region ?? "");
        SetMember(KEY_ROOM, "");
    }

    List<SteamPlayerWrapper> OtherPlayers()
    {
        List<SteamPlayerWrapper> others = new List<SteamPlayerWrapper>();
        CSteamID me = SteamUser.GetSteamID();
        foreach (CSteamID member in Members())
        {
            if (member == me) continue;
            string name = Data(member, KEY_NAME);
            others.Add(new SteamPlayerWrapper(name.Length > 0 ? name : SteamFriends.GetFriendPersonaName(member),
                Data(member, KEY_PHOTON), ToInt(Data(member, KEY_COLOUR)), ToInt(Data(member, KEY_ARMOR)),
                Data(member, KEY_READY) == "1", member.m_SteamID));
        }
        return others;
    }

    List<CSteamID> Members()
    {
        List<CSteamID> members = new List<CSteamID>();
        int count = NumberOfMembers;
        for (int i = 0; i < count; i++)
        {
            members.Add(SteamMatchmaking.GetLobbyMemberByIndex(CurrentLobby, i));
        }
        return members;
    }

    string Data(CSteamID member, string key) => SteamMatchmaking.GetLobbyMemberData(CurrentLobby, member, key) ?? "";

    void SetMember(string key, string value)
    {
        if (IsInsideLobby) SteamMatchmaking.SetLobbyMemberData(CurrentLobby, key, value);
    }

    void LeaveQuietly()
    {
        if (IsInsideLobby) SteamMatchmaking.LeaveLobby(CurrentLobby);
        CurrentLobby = CSteamID.Nil;
    }

    /// <summary>No lobby any more: the connector shows an empty party and builds a new lobby later.</summary>
    void Dropped(string message)
    {
        Message(message);
        if (!Live) return;
        m_Connector.SteamLobbyPlayersChanged(new List<SteamPlayerWrapper>());
        m_Connector.SetLeaveLobbyButtonActive(false);
        m_Connector.CreateSteamLobbyDelayed();
    }

    void Retire()
    {
        Array.ForEach(m_Callbacks, callback => callback.Dispose());
        m_OnCreated.Dispose();
        LeaveQuietly();
        IsActive = false;
    }

    void Message(string message)
    {
        if (Live) m_Connector.SteamLobbyChanged(message);
        else Debug.Log("Steam Lobby: " + message);
    }

    static string Flag(bool value) => value ? "1" : "0";

    static int ToInt(string value) => int.TryParse(value, out int result) ? result : 0;
}
