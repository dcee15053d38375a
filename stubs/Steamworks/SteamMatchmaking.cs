// Stand-in for the store platform's C# wrapper (Steamworks): matchmaking lobbies kept in this process, with
// lobby data, member data, owner, member list, invites and their callbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamMatchmaking
    {
        static ulong Me => SteamHost.LocalId;

        /// <summary>Answers LobbyCreated_t (call result and callback), then LobbyEnter_t.</summary>
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            SteamAPICall_t call = SteamAPI.NewCall();
            if (!SteamHost.LoggedOn)
            {
                SteamAPI.Post(new LobbyCreated_t { m_eResult = EResult.k_EResultNoConnection }, call, true);
                return call;
            }
            SteamHost.Lobby lobby = SteamHost.NewLobby(Me, eLobbyType, cMaxMembers);
            // This LobbyCreated_t carries no lobby id, unlike the real one. Callers learn the new
            // lobby only from the LobbyEnter_t queued after it.
            SteamAPI.Post(new LobbyCreated_t { m_eResult = EResult.k_EResultOK }, call, true);
            SteamAPI.Post(new LobbyEnter_t
            {
                m_ulSteamIDLobby = lobby.id,
                m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess,
            });
            return call;
        }

        /// <summary>Answers LobbyEnter_t (call result and callback) with the enter response.</summary>
        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            SteamAPICall_t call = SteamAPI.NewCall();
            EChatRoomEnterResponse response = SteamHost.Enter(steamIDLobby.m_SteamID, Me);
            SteamAPI.Post(new LobbyEnter_t
            {
                m_ulSteamIDLobby = steamIDLobby.m_SteamID,
                m_EChatRoomEnterResponse = (uint)response,
            }, call, true);
            return call;
        }

        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            SteamHost.Leave(steamIDLobby.m_SteamID, Me);
        }

        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            if (lobby == null || lobby.owner != Me || pchKey == null)
            {
                return false;
            }
            lobby.data[pchKey] = pchValue ?? "";
            SteamHost.DataChanged(lobby);
            return true;
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            return lobby != null && pchKey != null && lobby.data.TryGetValue(pchKey, out string v) ? v : "";
        }

        public static bool RequestLobbyData(CSteamID steamIDLobby)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            SteamAPI.Post(new LobbyDataUpdate_t
            {
                m_ulSteamIDLobby = steamIDLobby.m_SteamID,
                m_bSuccess = (byte)(lobby != null ? 1 : 0),
            });
            return true;
        }

        public static void SetLobbyMemberData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            SteamHost.SetMember(steamIDLobby.m_SteamID, Me, pchKey, pchValue);
        }

        public static string GetLobbyMemberData(CSteamID steamIDLobby, CSteamID steamIDUser, string pchKey)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            return lobby != null && pchKey != null
                && lobby.memberData.TryGetValue(steamIDUser.m_SteamID, out Dictionary<string, string> data)
                && data.TryGetValue(pchKey, out string v) ? v : "";
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            return lobby == null || !lobby.members.Contains(Me) ? 0 : lobby.members.Count;
        }

        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            return lobby == null || iMember < 0 || iMember >= lobby.members.Count
                ? CSteamID.Nil
                : new CSteamID(lobby.members[iMember]);
        }

        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            return new CSteamID(SteamHost.Get(steamIDLobby)?.owner ?? 0);
        }

        /// <summary>Recorded in SteamHost.Invites.</summary>
        public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
        {
            SteamHost.Lobby lobby = SteamHost.Get(steamIDLobby);
            if (lobby == null || !lobby.members.Contains(Me) || !steamIDInvitee.IsValid())
            {
                return false;
            }
            SteamHost.Invites.Add((steamIDLobby, steamIDInvitee));
            return true;
        }
    }
}
