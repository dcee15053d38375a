// Host side of the networking stand-in (no counterpart in the library): lets the example and the tests play the
// other players and the server (remote players, their objects, events and RPCs) and read what the game sent.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>An RPC the local client sent (TargetPlayers is null for the overload without players).</summary>
    public sealed record SentRpc(int ViewID, string Method, RpcTarget Target, Photon.Realtime.Player[] TargetPlayers, object[] Args, int SenderActor);

    /// <summary>An event the local client raised (TargetActors null: Receivers decides).</summary>
    public sealed record SentEvent(byte Code, object Content, ReceiverGroup Receivers, int[] TargetActors, bool Reliable, int SenderActor);

    public static class PhotonHost
    {
        private const int RecordLimit = 10000;

        /// <summary>Every RPC sent, oldest first (past 10000 the oldest half is dropped).</summary>
        public static readonly List<SentRpc> SentRpcs = new List<SentRpc>();

        /// <summary>Every event raised, oldest first (past 10000 the oldest half is dropped).</summary>
        public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

        /// <summary>Adds a room held by other players, for JoinRoom / JoinRandomRoom to find.</summary>
        public static Room AddRoom(string name, int maxPlayers, bool isOpen = true, bool isVisible = true, params string[] playerNickNames)
        {
            if (PhotonNetwork.rooms.Any(r => r.Name == name)) throw new InvalidOperationException("A room named '" + name + "' exists already.");
            Room room = new Room(name, new RoomOptions { MaxPlayers = maxPlayers, IsOpen = isOpen, IsVisible = isVisible }, null);
            foreach (string nickName in playerNickNames) room.AddPlayer(new Photon.Realtime.Player(nickName, nickName, false));
            PhotonNetwork.rooms.Add(room);
            return room;
        }

        /// <summary>Another player joins the local client's room now (OnPlayerEnteredRoom); UserId defaults to the name.</summary>
        public static Photon.Realtime.Player AddRemotePlayer(string nickName, string userId = null)
        {
            Room room = PhotonNetwork.CurrentRoom ?? throw new InvalidOperationException("AddRemotePlayer: the local client is not in a room.");
            Photon.Realtime.Player player = new Photon.Realtime.Player(nickName, userId ?? nickName, false);
            room.AddPlayer(player);
            PhotonNetwork.Raise(t => t.OnPlayerEnteredRoom(player));
            return player;
        }

        /// <summary>A copy of a registered prefab whose views the given remote player owns (IsMine false here).</summary>
        public static GameObject InstantiateFor(Photon.Realtime.Player owner, string prefabName, Vector3 position, Quaternion rotation)
        {
            if (owner == null || owner.RoomReference == null || owner.RoomReference != PhotonNetwork.CurrentRoom)
            {
                throw new InvalidOperationException("InstantiateFor: the owner must be a player of the local client's room.");
            }
            return PhotonNetwork.Spawn(prefabName, position, rotation, owner.ActorNumber);
        }

        /// <summary>An event from another actor arrives now (NetworkingClient.EventReceived).</summary>
        public static void ReceiveEvent(byte code, object content, int senderActor)
        {
            PhotonNetwork.NetworkingClient.DeliverEvent(new EventData { Code = code, CustomData = content, Sender = senderActor });
        }

        /// <summary>The connection drops as a timeout would: OnDisconnected(cause) on the next frame.</summary>
        public static void DropConnection(DisconnectCause cause = DisconnectCause.ClientTimeout) => PhotonNetwork.DropConnection(cause);

        /// <summary>For tests: disconnected, offline mode off, no rooms, views, callback targets, queued work or records.</summary>
        public static void Reset()
        {
            PhotonNetwork.ResetAll();
            SentRpcs.Clear();
            SentEvents.Clear();
        }

        internal static void Record<T>(List<T> list, T entry)
        {
            if (list.Count >= RecordLimit) list.RemoveRange(0, RecordLimit / 2);
            list.Add(entry);
        }
    }
}
