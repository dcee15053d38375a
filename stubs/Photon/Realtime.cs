// Stand-in for the network library's client layer (Photon.Realtime): players, rooms, options, client state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Photon.Realtime
{
    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterServer, Joining, Joined, Leaving, Disconnected }

    public enum DisconnectCause { None, DisconnectByClientLogic, DisconnectByServerLogic, ClientTimeout, ServerTimeout, Exception }

    public enum MatchmakingMode { FillRoom, SerialMatching, RandomMatching }

    public enum ReceiverGroup { Others, All, MasterClient }

    /// <summary>A participant of a room. The local one is PhotonNetwork.LocalPlayer.</summary>
    public class Player
    {
        internal Room RoomReference;

        internal Player(string nickName, string userId, bool isLocal)
        {
            (NickName, UserId, IsLocal) = (nickName, userId, isLocal);
        }

        public int ActorNumber { get; internal set; } = -1;
        public string NickName { get; set; }
        public string UserId { get; set; }
        public bool IsLocal { get; }
        public Hashtable CustomProperties { get; } = new Hashtable();

        /// <summary>Merges the keys in (a null value removes one).</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0) return false;
            // Merges into the local table at once and keeps keys of any type, whereas the library
            // sends the change to the server when in an online room and drops keys that are not
            // strings.
            Extensions.MergeInto(CustomProperties, propertiesToSet);
            return true;
        }

        public override string ToString() => "#" + ActorNumber.ToString("00") + " '" + NickName + "'";
    }

    /// <summary>What the room list tells about a room.</summary>
    public class RoomInfo
    {
        internal int maxPlayers;
        internal bool isOpen = true;
        internal bool isVisible = true;

        public string Name { get; internal set; }
        public int PlayerCount { get; internal set; }
        public int MaxPlayers => maxPlayers;
        public bool IsOpen => isOpen;
        public bool IsVisible => isVisible;
        public Hashtable CustomProperties { get; } = new Hashtable();
    }

    /// <summary>A room the client is in, or one the in-process server holds.</summary>
    public class Room : RoomInfo
    {
        internal int nextActorNumber = 1;
        internal bool isOffline;

        internal Room(string name, RoomOptions options, string[] expectedUsers)
        {
            Name = name;
            options = options ?? new RoomOptions();
            maxPlayers = options.MaxPlayers;
            isOpen = options.IsOpen;
            isVisible = options.IsVisible;
            if (options.CustomRoomProperties != null) Extensions.MergeInto(CustomProperties, options.CustomRoomProperties);
            ExpectedUsers = expectedUsers;
        }

        public new int MaxPlayers { get => maxPlayers; set => maxPlayers = value; }
        public new bool IsOpen { get => isOpen; set => isOpen = value; }
        public new bool IsVisible { get => isVisible; set => isVisible = value; }
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public string[] ExpectedUsers { get; private set; }
        public int MasterClientId { get; internal set; }

        public Player GetPlayer(int id) => Players.TryGetValue(id, out Player p) ? p : null;

        public bool SetExpectedUsers(string[] newExpectedUsers)
        {
            if (newExpectedUsers == null || newExpectedUsers.Length == 0 || isOffline) return false;
            ExpectedUsers = (string[])newExpectedUsers.Clone();
            return true;
        }

        public bool ClearExpectedUsers()
        {
            if (isOffline) return false;
            ExpectedUsers = new string[0];
            return true;
        }

        /// <summary>0 when the user may enter (open, and a free slot: slots of expected users not yet inside are
        /// kept for them), else the server's error code.</summary>
        internal short CheckJoin(string userId, out string message)
        {
            string[] expected = ExpectedUsers ?? new string[0];
            int reserved = expected.Contains(userId) ? 0 : expected.Count(u => Players.Values.All(p => p.UserId != u));
            bool full = maxPlayers > 0 && Players.Count + reserved >= maxPlayers;
            message = !isOpen ? "Game closed" : full ? "Game full" : null;
            return (short)(!isOpen ? 32764 : full ? 32765 : 0);
        }

        internal void AddPlayer(Player player)
        {
            player.ActorNumber = nextActorNumber++;
            player.RoomReference = this;
            Players[player.ActorNumber] = player;
            PlayerCount = Players.Count;
            if (!Players.ContainsKey(MasterClientId)) MasterClientId = player.ActorNumber;
            if (ExpectedUsers != null) ExpectedUsers = ExpectedUsers.Where(u => u != player.UserId).ToArray();
        }

        /// <summary>Removes the player; the lowest actor left becomes master client when the master left.</summary>
        internal void RemovePlayer(Player player)
        {
            Players.Remove(player.ActorNumber);
            player.RoomReference = null;
            PlayerCount = Players.Count;
            if (player.ActorNumber == MasterClientId)
            {
                MasterClientId = Players.Count == 0 ? 0 : Players.Keys.Min();
            }
        }
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public bool IsOpen = true;
        public bool IsVisible = true;
        public Hashtable CustomRoomProperties;
    }

    /// <summary>
    /// Carries no name or lobby type, unlike the library's class.
    /// </summary>
    public class TypedLobby
    {
    }

    public class RaiseEventOptions
    {
        public static readonly RaiseEventOptions Default = new RaiseEventOptions();
        public ReceiverGroup Receivers;
        public int[] TargetActors;
    }

    public class AppSettings
    {
        public string AppVersion = "1.0";
        public string FixedRegion;
    }

    public struct PhotonPortDefinition
    {
        /// <summary>
        /// Holds no port numbers here, while the library's value sets alternative ports for each
        /// server.
        /// </summary>
        public static readonly PhotonPortDefinition AlternativeUdpPorts = new PhotonPortDefinition();
    }

    public class LoadBalancingPeer
    {
        public int DisconnectTimeout { get; set; } = 10000;
    }

    /// <summary>The client: its state, region and the events it receives.</summary>
    public class LoadBalancingClient
    {
        public ClientState State { get; internal set; } = ClientState.PeerCreated;
        public string CloudRegion { get; internal set; }
        public LoadBalancingPeer LoadBalancingPeer { get; } = new LoadBalancingPeer();

        public event Action<EventData> EventReceived;

        internal void DeliverEvent(EventData data) => EventReceived?.Invoke(data);
    }

    public static class Extensions
    {
        /// <summary>"{(Type)key=(Type)value, ...}" with every entry, for logs.</summary>
        public static string ToStringFull(this IDictionary origin)
        {
            if (origin == null) return "null";
            StringBuilder sb = new StringBuilder("{");
            foreach (DictionaryEntry e in origin)
            {
                sb.Append(sb.Length > 1 ? ", " : "").Append('(').Append(e.Key?.GetType().Name).Append(')').Append(e.Key)
                    .Append("=(").Append(e.Value?.GetType().Name).Append(')').Append(e.Value);
            }
            return sb.Append('}').ToString();
        }

        /// <summary>Copies source's keys into target (a null value removes the key).</summary>
        internal static void MergeInto(Hashtable target, Hashtable source)
        {
            foreach (KeyValuePair<object, object> pair in source)
            {
                if (pair.Value == null) target.Remove(pair.Key);
                else target[pair.Key] = pair.Value;
            }
        }
    }
}
