// Stand-in for the networking engine's front end (Photon.Pun PhotonNetwork): one local client, an in-process
// list of rooms, callbacks on the next frame through a hidden pump object, network instantiation and RPC sending.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    /// <summary>Marks a method that PhotonView.RPC may call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    /// <summary>Runs the queued network work once a frame (made on first use, kept across scenes).</summary>
    internal sealed class PhotonPump : MonoBehaviour
    {
        private void Update() => PhotonNetwork.RunDeferred();
    }

    public static class PhotonNetwork
    {
        internal static readonly List<Room> rooms = new List<Room>();
        private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        private static readonly List<MonoBehaviourPunCallbacks> targets = new List<MonoBehaviourPunCallbacks>();
        private static readonly List<(int frame, Action work)> deferred = new List<(int, Action)>();
        private static readonly Dictionary<int, int> lastViewNumber = new Dictionary<int, int>();
        private static readonly System.Random random = new System.Random();
        private static PhotonPump pump;
        private static bool offlineMode;
        private static Room currentRoom;
        private static int epoch;
        private static string pendingRegion;
        private static Photon.Realtime.Player localPlayer = NewLocalPlayer();

        public static LoadBalancingClient NetworkingClient { get; private set; } = new LoadBalancingClient();
        public static ServerSettings PhotonServerSettings { get; private set; } = new ServerSettings();
        public static string AppVersion => PhotonServerSettings.AppSettings.AppVersion;
        public static PhotonPortDefinition ServerPortOverrides { get; set; }
        public static bool CrcCheckEnabled { get; set; }
        public static int SendRate { get; set; } = 30;
        public static int SerializationRate { get; set; } = 10;

        public static ClientState NetworkClientState => NetworkingClient.State;
        public static string CloudRegion => IsConnected && !offlineMode ? NetworkingClient.CloudRegion : null;
        public static bool IsConnected => offlineMode || IsState(ClientState.ConnectedToMasterServer, ClientState.Joining, ClientState.Joined, ClientState.Leaving);
        public static bool IsConnectedAndReady => offlineMode || IsState(ClientState.ConnectedToMasterServer, ClientState.Joined);
        public static bool InRoom => currentRoom != null && NetworkingClient.State == ClientState.Joined;
        public static Room CurrentRoom => currentRoom;
        public static Photon.Realtime.Player LocalPlayer => localPlayer;
        public static bool IsMasterClient => offlineMode || (InRoom && currentRoom.MasterClientId == localPlayer.ActorNumber);
        public static Photon.Realtime.Player MasterClient => currentRoom != null ? currentRoom.GetPlayer(currentRoom.MasterClientId) : (offlineMode ? localPlayer : null);
        public static int CountOfRooms => IsConnected && !offlineMode ? rooms.Count : 0;
        public static int CountOfPlayers => IsConnected && !offlineMode ? rooms.Sum(r => r.PlayerCount) + (currentRoom == null ? 1 : 0) : 0;

        public static string NickName
        {
            get => localPlayer.NickName;
            set => localPlayer.NickName = value;
        }

        /// <summary>Offline: "connected" at once (OnConnectedToMaster now); rooms are made locally, callbacks at once.</summary>
        public static bool OfflineMode
        {
            get => offlineMode;
            set
            {
                if (value == offlineMode) return;
                if (!value)
                {
                    LeaveCurrentRoom();
                    offlineMode = false;
                    NetworkingClient.State = ClientState.Disconnected;
                    return;
                }
                if (!IsState(ClientState.Disconnected, ClientState.PeerCreated))
                {
                    Debug.LogError("Can't start OFFLINE mode while connected!");
                    return;
                }
                offlineMode = true;
                NetworkingClient.State = ClientState.ConnectedToMasterServer;
                Raise(t => t.OnConnectedToMaster());
            }
        }

        public static bool ConnectUsingSettings()
        {
            string region = PhotonServerSettings.AppSettings.FixedRegion;
            // An empty FixedRegion connects to "eu" in this stub; PUN instead goes through the
            // name server and picks the region with the best ping.
            return ConnectToRegion(string.IsNullOrEmpty(region) ? "eu" : region);
        }

        /// <summary>Connected to that region's master server on the next frame (CloudRegion "eu/*" for "eu").
        /// A second call while still connecting changes the region of that connection.</summary>
        public static bool ConnectToRegion(string region)
        {
            bool connecting = NetworkingClient.State == ClientState.ConnectingToMasterServer;
            if (offlineMode || string.IsNullOrEmpty(region) || !(connecting || IsState(ClientState.Disconnected, ClientState.PeerCreated)))
            {
                Debug.LogWarning("ConnectToRegion(" + region + ") failed: offline, no region, or not disconnected. State: " + NetworkingClient.State);
                return false;
            }
            pendingRegion = region;
            if (connecting) return true;
            NetworkingClient.State = ClientState.ConnectingToMasterServer;
            Defer(() =>
            {
                NetworkingClient.CloudRegion = pendingRegion.Contains("/") ? pendingRegion : pendingRegion + "/*";
                NetworkingClient.State = ClientState.ConnectedToMasterServer;
                Raise(t => t.OnConnected());
                Raise(t => t.OnConnectedToMaster());
            });
            return true;
        }

        public static void Disconnect() => DropConnection(DisconnectCause.DisconnectByClientLogic);

        /// <summary>Leaves any room; Disconnected now, OnDisconnected(cause) next frame; pending operations dropped.</summary>
        internal static void DropConnection(DisconnectCause cause)
        {
            if (!offlineMode && IsState(ClientState.Disconnected, ClientState.PeerCreated)) return;
            LeaveCurrentRoom();
            offlineMode = false;
            epoch++;
            NetworkingClient.State = ClientState.Disconnected;
            NetworkingClient.CloudRegion = null;
            Defer(() => Raise(t => t.OnDisconnected(cause)));
        }

        /// <summary>Creates and joins the room (OnJoinedRoom), or OnCreateRoomFailed when the name is taken.</summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            // typedLobby is ignored here; PUN creates the room in that lobby.
            return Matchmake("CreateRoom", roomName, roomOptions, () =>
            {
                if (roomName != null && rooms.Any(r => r.Name == roomName))
                {
                    MatchFailed(t => t.OnCreateRoomFailed(32766, "A game with the specified id already exist."));
                    return;
                }
                Room room = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions, expectedUsers);
                rooms.Add(room);
                EnterRoom(room);
            });
        }

        public static bool JoinRoom(string roomName, string[] expectedUsers = null)
        {
            return Matchmake("JoinRoom", roomName, null, () =>
            {
                Room room = rooms.FirstOrDefault(r => r.Name == roomName);
                string message = "Game does not exist";
                short code = room == null ? (short)32758 : room.CheckJoin(localPlayer.UserId, out message);
                if (code != 0)
                {
                    MatchFailed(t => t.OnJoinRoomFailed(code, message));
                    return;
                }
                if (expectedUsers != null && expectedUsers.Length > 0)
                {
                    room.SetExpectedUsers((room.ExpectedUsers ?? new string[0]).Union(expectedUsers).ToArray());
                }
                EnterRoom(room);
            });
        }

        public static bool JoinRandomRoom() => JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, null, null);

        /// <summary>Joins an open, visible room with a free slot that matches the filters (FillRoom and SerialMatching
        /// take the oldest), else OnJoinRandomFailed.</summary>
        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
        {
            return Matchmake("JoinRandomRoom", null, null, () =>
            {
                // typedLobby, sqlLobbyFilter and expectedUsers are ignored in this stub; PUN sends
                // them to the server for lobby filtering and slot reservation.
                List<Room> fits = rooms.Where(r => r.IsOpen && r.IsVisible && r.CheckJoin(localPlayer.UserId, out _) == 0
                    && (expectedMaxPlayers <= 0 || r.MaxPlayers == expectedMaxPlayers)
                    && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(p => Equals(r.CustomProperties[p.Key], p.Value)))).ToList();
                if (fits.Count == 0) MatchFailed(t => t.OnJoinRandomFailed(32760, "No match found"));
                else EnterRoom(fits[matchingType == MatchmakingMode.RandomMatching ? random.Next(fits.Count) : 0]);
            });
        }

        /// <summary>Back on the master server (OnConnectedToMaster), on the next frame.</summary>
        public static bool LeaveRoom(bool becomeInactive = true)
        {
            // becomeInactive is ignored here; in PUN it lets a player stay inactive in a room that
            // has a player TTL.
            if (currentRoom == null || NetworkingClient.State == ClientState.Leaving)
            {
                Debug.LogWarning("LeaveRoom() ignored: not in a room. State: " + NetworkingClient.State);
                return false;
            }
            Action leave = () =>
            {
                LeaveCurrentRoom();
                NetworkingClient.State = ClientState.ConnectedToMasterServer;
                Raise(t => t.OnConnectedToMaster());
            };
            if (offlineMode)
            {
                leave();
                return true;
            }
            NetworkingClient.State = ClientState.Leaving;
            Defer(leave);
            return true;
        }

        /// <summary>
        /// Loads at once with SceneManager.LoadScene; PUN loads asynchronously and, with
        /// AutomaticallySyncScene, makes other clients follow.
        /// </summary>
        public static void LoadLevel(int levelNumber) => SceneManager.LoadScene(levelNumber);

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            // group and data are ignored in this stub; PUN passes data on as
            // PhotonView.InstantiationData.
            if (InRoom) return Spawn(prefabName, position, rotation, localPlayer.ActorNumber);
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. State: " + NetworkingClient.State);
            return null;
        }

        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (InRoom && IsMasterClient) return Spawn(prefabName, position, rotation, 0);
            Debug.LogError("Failed to InstantiateRoomObject prefab: " + prefabName + ". Client must be the master client in a room.");
            return null;
        }

        /// <summary>Removes a networked object; only its owner or the master client may.</summary>
        public static void Destroy(GameObject targetGo)
        {
            if (targetGo == null) return;
            PhotonView[] list = targetGo.GetComponentsInChildren<PhotonView>(true);
            if (list.Length > 0 && !list[0].IsMine && !IsMasterClient)
            {
                Debug.LogError("Failed to network-remove " + targetGo.name + ": client is neither owner nor master client.");
                return;
            }
            foreach (PhotonView view in list) UnregisterView(view);
            UnityEngine.Object.Destroy(targetGo);
        }

        public static PhotonView GetPhotonView(int viewID) => views.TryGetValue(viewID, out PhotonView view) && view != null ? view : null;

        /// <summary>Sends an event (kept in PhotonHost.SentEvents); the local client gets it through
        /// NetworkingClient.EventReceived on the next frame when the receivers include it.</summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            if (!InRoom)
            {
                Debug.LogWarning("RaiseEvent(" + eventCode + ") failed: not in a room.");
                return false;
            }
            RaiseEventOptions o = raiseEventOptions ?? RaiseEventOptions.Default;
            PhotonHost.Record(PhotonHost.SentEvents, new SentEvent(eventCode, eventContent, o.Receivers, (int[])o.TargetActors?.Clone(), sendOptions.Reliability, localPlayer.ActorNumber));
            bool toLocal = o.TargetActors != null ? o.TargetActors.Contains(localPlayer.ActorNumber)
                : o.Receivers == ReceiverGroup.All || (o.Receivers == ReceiverGroup.MasterClient && IsMasterClient);
            EventData data = new EventData { Code = eventCode, CustomData = eventContent, Sender = localPlayer.ActorNumber };
            // Events for other actors are only recorded and reach no other client; of the send
            // options, only reliability is kept, in the record.
            if (toLocal && offlineMode) NetworkingClient.DeliverEvent(data);
            else if (toLocal) Defer(() => NetworkingClient.DeliverEvent(data));
            return true;
        }

        // ---- internals shared with PhotonView, Player, Room and PhotonHost ----

        /// <summary>Records the RPC and runs it here when the target includes the local client (ViaServer ones on
        /// the next frame, like the server's echo) or the local player is among targetPlayers.</summary>
        internal static void SendRpc(PhotonView view, string methodName, RpcTarget target, Photon.Realtime.Player[] targetPlayers, object[] parameters)
        {
            object[] args = parameters ?? new object[0];
            PhotonHost.Record(PhotonHost.SentRpcs, new SentRpc(view.ViewID, methodName, target, (Photon.Realtime.Player[])targetPlayers?.Clone(), args, localPlayer.ActorNumber));
            // Buffered targets are not stored for later joiners in this stub, unlike PUN's server,
            // which replays buffered RPCs.
            bool viaServer = target == RpcTarget.AllViaServer || target == RpcTarget.AllBufferedViaServer;
            bool toLocal = viaServer || target == RpcTarget.All || target == RpcTarget.AllBuffered
                || (target == RpcTarget.MasterClient && IsMasterClient) || (targetPlayers != null && targetPlayers.Contains(localPlayer));
            if (!toLocal) return;
            if (viaServer && !offlineMode) Defer(() => { if (view != null) view.ExecuteRpc(methodName, args, localPlayer); });
            else view.ExecuteRpc(methodName, args, localPlayer);
        }

        internal static Photon.Realtime.Player FindPlayer(int actorNumber)
        {
            if (actorNumber <= 0) return null;
            if (currentRoom != null) return currentRoom.GetPlayer(actorNumber);
            return actorNumber == localPlayer.ActorNumber ? localPlayer : null;
        }

        /// <summary>Copies the registered prefab inactive, gives its views ids and owner, then activates it, so
        /// that every Awake already sees them.</summary>
        internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerActor)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It is not a registered resource.");
                return null;
            }
            bool active = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject copy = UnityEngine.Object.Instantiate(prefab, position, rotation);
            prefab.SetActive(active);
            foreach (PhotonView view in copy.GetComponentsInChildren<PhotonView>(true))
            {
                view.OwnerActorNr = ownerActor;
                view.instantiated = true;
                view.ViewID = AllocateViewId(ownerActor);
            }
            copy.SetActive(active);
            return copy;
        }

        /// <summary>A player's objects get actor * 1000 + n (n = 1..999); room and scene objects the lowest free 1..999.</summary>
        internal static int AllocateViewId(int ownerActor)
        {
            int owner = Math.Max(ownerActor, 0);
            lastViewNumber.TryGetValue(owner, out int n);
            for (int tries = 0; tries < 999; tries++)
            {
                n = n % 999 + 1;
                if (GetPhotonView(owner * 1000 + n) != null) continue;
                lastViewNumber[owner] = owner == 0 ? 0 : n;
                return owner * 1000 + n;
            }
            throw new InvalidOperationException("No free PhotonView id left for actor " + owner);
        }

        internal static void RegisterView(PhotonView view, int oldId)
        {
            if (oldId != 0 && views.TryGetValue(oldId, out PhotonView old) && ReferenceEquals(old, view)) views.Remove(oldId);
            if (view.ViewID != 0) views[view.ViewID] = view;
        }

        internal static void UnregisterView(PhotonView view)
        {
            if (views.TryGetValue(view.ViewID, out PhotonView old) && ReferenceEquals(old, view)) views.Remove(view.ViewID);
        }

        /// <summary>Removes what was instantiated over the network.</summary>
        private static void DestroyInstantiated()
        {
            foreach (KeyValuePair<int, PhotonView> pair in views.ToArray())
            {
                PhotonView view = pair.Value;
                if (view != null && !view.instantiated) continue;
                views.Remove(pair.Key);
                if (view != null) UnityEngine.Object.Destroy(view.gameObject);
            }
        }

        internal static void AddCallbackTarget(MonoBehaviourPunCallbacks target)
        {
            if (!targets.Contains(target)) targets.Add(target);
        }

        internal static void RemoveCallbackTarget(MonoBehaviourPunCallbacks target) => targets.Remove(target);

        /// <summary>Calls every registered callback target; an exception in one is logged and the rest still run.</summary>
        internal static void Raise(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (MonoBehaviourPunCallbacks target in targets.ToArray())
            {
                if (target != null && targets.Contains(target)) Safely(() => callback(target));
            }
        }

        private static void Safely(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Queues work for the next frame (a server round trip). Work queued before a disconnect is dropped.</summary>
        internal static void Defer(Action work)
        {
            if (pump == null)
            {
                GameObject go = new GameObject("PhotonMono");
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<PhotonPump>();
            }
            int queuedIn = epoch;
            deferred.Add((Time.frameCount, () => { if (queuedIn == epoch) work(); }));
        }

        internal static void RunDeferred()
        {
            int now = Time.frameCount;
            List<(int frame, Action work)> due = deferred.Where(d => d.frame < now).ToList();
            deferred.RemoveAll(d => d.frame < now);
            foreach ((int frame, Action work) in due) Safely(work);
        }

        internal static void ResetAll()
        {
            epoch++;
            offlineMode = false;
            currentRoom = null;
            rooms.Clear();
            views.Clear();
            targets.Clear();
            deferred.Clear();
            lastViewNumber.Clear();
            localPlayer = NewLocalPlayer();
            NetworkingClient = new LoadBalancingClient();
            PhotonServerSettings = new ServerSettings();
            ServerPortOverrides = default(PhotonPortDefinition);
            CrcCheckEnabled = false;
            SendRate = 30;
            SerializationRate = 10;
            if (pump != null) UnityEngine.Object.Destroy(pump.gameObject);
            pump = null;
        }

        private static Photon.Realtime.Player NewLocalPlayer() => new Photon.Realtime.Player("", Guid.NewGuid().ToString(), true);

        private static bool IsState(params ClientState[] states) => states.Contains(NetworkingClient.State);

        /// <summary>Offline, enters a local room at once; online, checks the client is on the master server and
        /// runs the server's side on the next frame.</summary>
        private static bool Matchmake(string operation, string roomName, RoomOptions options, Action serverSide)
        {
            if (offlineMode)
            {
                if (currentRoom != null)
                {
                    Debug.LogError(operation + " failed: in offline mode a room must be left before entering another.");
                    return false;
                }
                EnterRoom(new Room(roomName ?? Guid.NewGuid().ToString(), options, null) { isOffline = true });
                return true;
            }
            if (NetworkingClient.State != ClientState.ConnectedToMasterServer)
            {
                Debug.LogError(operation + " failed: the client is not on the master server or not ready. State: " + NetworkingClient.State);
                return false;
            }
            NetworkingClient.State = ClientState.Joining;
            Defer(serverSide);
            return true;
        }

        private static void MatchFailed(Action<MonoBehaviourPunCallbacks> callback)
        {
            NetworkingClient.State = ClientState.ConnectedToMasterServer;
            Raise(callback);
        }

        private static void EnterRoom(Room room)
        {
            room.AddPlayer(localPlayer);
            currentRoom = room;
            NetworkingClient.State = ClientState.Joined;
            Raise(t => t.OnJoinedRoom());
        }

        /// <summary>Takes the local player out of its room (the room goes when it empties) and removes everything
        /// instantiated over the network, as leaving does.</summary>
        private static void LeaveCurrentRoom()
        {
            if (currentRoom == null) return;
            Room room = currentRoom;
            currentRoom = null;
            room.RemovePlayer(localPlayer);
            localPlayer.ActorNumber = -1;
            lastViewNumber.Clear();
            if (room.isOffline || room.Players.Count == 0) rooms.Remove(room);
            DestroyInstantiated();
        }
    }
}
