// Host side of the store-platform stand-in (not part of the wrapper's surface): the local user, friends,
// avatars and the in-process lobbies, and calls that let friends act on them for tests and the example.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamHost
    {
        internal sealed class Friend
        {
            public ulong id;
            public string name;
            public EPersonaState state;
            public uint appId;
            public int avatar;
        }

        internal sealed class Lobby
        {
            public ulong id;
            public ulong owner;
            public ELobbyType type;
            public int limit;
            public readonly List<ulong> members = new List<ulong>();
            public readonly Dictionary<string, string> data = new Dictionary<string, string>();
            public readonly Dictionary<ulong, Dictionary<string, string>> memberData = new Dictionary<ulong, Dictionary<string, string>>();
        }

        public const ulong DefaultUserId = 76561190000000001UL;
        const ulong LobbyIdBase = 0x0186000000000000UL;

        internal static readonly List<Friend> s_friends = new List<Friend>();
        internal static readonly Dictionary<int, (int size, byte[] rgba)> s_images = new Dictionary<int, (int size, byte[] rgba)>();
        internal static readonly Dictionary<ulong, Lobby> s_lobbies = new Dictionary<ulong, Lobby>();
        internal static readonly Dictionary<ulong, byte[]> s_reads = new Dictionary<ulong, byte[]>();
        internal static uint s_lastTicket;
        static ulong s_lastLobby;
        static int s_lastImage;

        public static ulong LocalId { get; } = DefaultUserId;
        public static string LocalName { get; } = "Player";
        /// <summary>BLoggedOn(); lobbies cannot be created while false.</summary>
        public static bool LoggedOn { get; set; } = true;
        /// <summary>Whether SteamAPI.Init (and so SteamManager.Initialized) succeeds.</summary>
        public static bool ClientRunning { get; set; } = true;
        /// <summary>Lobby invitations the local user sent: (lobby, friend).</summary>
        public static readonly List<(CSteamID lobby, CSteamID friend)> Invites = new List<(CSteamID lobby, CSteamID friend)>();

        /// <summary>Adds (or replaces) a friend; avatarRgba is avatarSize x avatarSize RGBA pixels, or null for none.</summary>
        public static void AddFriend(ulong id, string name, EPersonaState state, uint appIdPlaying, byte[] avatarRgba, int avatarSize)
        {
            s_friends.RemoveAll(f => f.id == id);
            Friend friend = new Friend { id = id, name = name, state = state, appId = appIdPlaying };
            if (avatarRgba != null)
            {
                if (avatarSize <= 0 || avatarRgba.Length != avatarSize * avatarSize * 4)
                {
                    throw new ArgumentException("avatar must hold avatarSize * avatarSize * 4 bytes");
                }
                friend.avatar = ++s_lastImage;
                s_images[friend.avatar] = (avatarSize, (byte[])avatarRgba.Clone());
            }
            s_friends.Add(friend);
        }

        /// <summary>A friend enters the lobby; the local member gets LobbyChatUpdate_t.</summary>
        public static bool JoinLobbyAs(ulong friendId, CSteamID lobby)
        {
            return Enter(lobby.m_SteamID, friendId) == EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
        }

        /// <summary>A member's own data; the local member gets LobbyDataUpdate_t.</summary>
        public static bool SetMemberData(ulong friendId, CSteamID lobby, string key, string value)
        {
            return SetMember(lobby.m_SteamID, friendId, key, value);
        }

        /// <summary>Back to the default user with no friends, lobbies, invites or queued callbacks
        /// (registered Callback listeners stay, as the objects holding them may outlive a reset).</summary>
        public static void Reset()
        {
            LoggedOn = true;
            ClientRunning = true;
            s_friends.Clear();
            s_images.Clear();
            s_lobbies.Clear();
            s_reads.Clear();
            Invites.Clear();
            SteamAPI.ClearQueue();
        }

        internal static Friend FindFriend(ulong id)
        {
            return s_friends.Find(f => f.id == id);
        }

        internal static Lobby Get(CSteamID lobby)
        {
            return s_lobbies.TryGetValue(lobby.m_SteamID, out Lobby l) ? l : null;
        }

        internal static ulong LobbyOf(ulong user)
        {
            foreach (Lobby l in s_lobbies.Values)
            {
                if (l.members.Contains(user) && l.type != ELobbyType.k_ELobbyTypePrivate)
                {
                    return l.id;
                }
            }
            return 0;
        }

        internal static Lobby NewLobby(ulong owner, ELobbyType type, int limit)
        {
            Lobby lobby = new Lobby { id = LobbyIdBase + ++s_lastLobby, owner = owner, type = type, limit = limit };
            lobby.members.Add(owner);
            lobby.memberData[owner] = new Dictionary<string, string>();
            s_lobbies[lobby.id] = lobby;
            return lobby;
        }

        internal static EChatRoomEnterResponse Enter(ulong lobbyId, ulong user)
        {
            if (!s_lobbies.TryGetValue(lobbyId, out Lobby lobby))
            {
                return EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
            }
            if (lobby.members.Contains(user))
            {
                return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
            }
            if (lobby.limit > 0 && lobby.members.Count >= lobby.limit)
            {
                return EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
            }
            lobby.members.Add(user);
            lobby.memberData[user] = new Dictionary<string, string>();
            ChatChanged(lobby, user, EChatMemberStateChange.k_EChatMemberStateChangeEntered);
            return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
        }

        internal static void Leave(ulong lobbyId, ulong user)
        {
            if (!s_lobbies.TryGetValue(lobbyId, out Lobby lobby) || !lobby.members.Remove(user))
            {
                return;
            }
            lobby.memberData.Remove(user);
            if (lobby.members.Count == 0)
            {
                s_lobbies.Remove(lobbyId);
                return;
            }
            ChatChanged(lobby, user, EChatMemberStateChange.k_EChatMemberStateChangeLeft);
            if (lobby.owner == user)
            {
                lobby.owner = lobby.members[0];
                DataChanged(lobby);
            }
        }

        internal static bool SetMember(ulong lobbyId, ulong user, string key, string value)
        {
            if (key == null || !s_lobbies.TryGetValue(lobbyId, out Lobby lobby)
                || !lobby.memberData.TryGetValue(user, out Dictionary<string, string> data))
            {
                return false;
            }
            data[key] = value ?? "";
            DataChanged(lobby);
            return true;
        }

        /// <summary>LobbyDataUpdate_t to the local user if it is a member.</summary>
        internal static void DataChanged(Lobby lobby)
        {
            if (lobby.members.Contains(LocalId))
            {
                // Only the lobby id is filled in this stub. The real callback also names the
                // member whose data changed, or the lobby itself, so handlers here cannot tell
                // lobby data from member data.
                SteamAPI.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = lobby.id, m_bSuccess = 1 });
            }
        }

        static void ChatChanged(Lobby lobby, ulong user, EChatMemberStateChange change)
        {
            if (user != LocalId && lobby.members.Contains(LocalId))
            {
                SteamAPI.Post(new LobbyChatUpdate_t
                {
                    m_ulSteamIDLobby = lobby.id,
                    m_ulSteamIDUserChanged = user,
                    m_rgfChatMemberStateChange = (uint)change,
                });
            }
        }
    }
}
