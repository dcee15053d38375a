// Stand-in for the store platform's C# wrapper (Steamworks): ids, handles, enums and callback payloads.
using System;

namespace Steamworks
{
    public record struct CSteamID
    {
        public static readonly CSteamID Nil = new CSteamID(0);
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        /// <summary>
        /// Only a zero id counts as invalid in this stub; Steamworks.NET's IsValid also checks the
        /// account type and universe held in the id, so ids it rejects pass here.
        /// </summary>
        public bool IsValid()
        {
            return m_SteamID != 0;
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public record struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint id)
        {
            m_AppId = id;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }
    }

    public record struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t app)
        {
            m_GameID = app.m_AppId;
        }

        // The app id sits in the low 24 bits of a game id.
        public AppId_t AppID()
        {
            return new AppId_t((uint)(m_GameID & 0xFFFFFF));
        }

        public override string ToString()
        {
            return m_GameID.ToString();
        }
    }

    public record struct HAuthTicket
    {
        public uint m_HAuthTicket;

        public HAuthTicket(uint value)
        {
            m_HAuthTicket = value;
        }
    }

    public record struct SteamAPICall_t
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }
    }

    public struct FriendGameInfo_t
    {
        public CGameID m_gameID;
        public CSteamID m_steamIDLobby;
    }

    public enum EResult
    {
        k_EResultNone = 0,
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultNoConnection = 3,
        k_EResultInvalidParam = 8,
        k_EResultFileNotFound = 9,
        k_EResultAccessDenied = 15,
    }

    public enum EPersonaState
    {
        k_EPersonaStateOffline,
        k_EPersonaStateOnline,
        k_EPersonaStateBusy,
        k_EPersonaStateAway,
        k_EPersonaStateSnooze,
        k_EPersonaStateLookingToTrade,
        k_EPersonaStateLookingToPlay,
        k_EPersonaStateInvisible,
    }

    [Flags]
    public enum EFriendFlags
    {
        k_EFriendFlagNone = 0,
        k_EFriendFlagBlocked = 1,
        k_EFriendFlagFriendshipRequested = 2,
        k_EFriendFlagImmediate = 4,
        k_EFriendFlagClanMember = 8,
        k_EFriendFlagAll = 0xFFFF,
    }

    public enum ELobbyType
    {
        k_ELobbyTypePrivate,
        k_ELobbyTypeFriendsOnly,
        k_ELobbyTypePublic,
        k_ELobbyTypeInvisible,
    }

    [Flags]
    public enum EChatMemberStateChange
    {
        k_EChatMemberStateChangeEntered = 1,
        k_EChatMemberStateChangeLeft = 2,
        k_EChatMemberStateChangeDisconnected = 4,
        k_EChatMemberStateChangeKicked = 8,
        k_EChatMemberStateChangeBanned = 16,
    }

    public enum EChatRoomEnterResponse
    {
        k_EChatRoomEnterResponseSuccess = 1,
        k_EChatRoomEnterResponseDoesntExist = 2,
        k_EChatRoomEnterResponseNotAllowed = 3,
        k_EChatRoomEnterResponseFull = 4,
        k_EChatRoomEnterResponseError = 5,
    }

    public struct RemoteStorageFileReadAsyncComplete_t
    {
        public SteamAPICall_t m_hFileReadAsync;
        public EResult m_eResult;
        public uint m_cubRead;
    }

    /// <summary>
    /// Carries only the result in this stub; the Steamworks callback also carries the new lobby's
    /// id in m_ulSteamIDLobby.
    /// </summary>
    public struct LobbyCreated_t
    {
        public EResult m_eResult;
    }

    public struct LobbyEnter_t
    {
        public ulong m_ulSteamIDLobby;
        public uint m_EChatRoomEnterResponse;
    }

    public struct LobbyDataUpdate_t
    {
        public ulong m_ulSteamIDLobby;
        public byte m_bSuccess;
    }

    public struct LobbyChatUpdate_t
    {
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDUserChanged;
        public uint m_rgfChatMemberStateChange;
    }

    public struct GameLobbyJoinRequested_t
    {
        public CSteamID m_steamIDLobby;
        public CSteamID m_steamIDFriend;
    }
}
