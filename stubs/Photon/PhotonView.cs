// Stand-in for the networking engine's PhotonView, PhotonMessageInfo and MonoBehaviourPunCallbacks (Photon.Pun):
// a network identity (id, owner), RPCs run by name on the view's components, and the callback base class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>What an RPC method may take as its last parameter.</summary>
    public readonly record struct PhotonMessageInfo(Photon.Realtime.Player Sender, double SentServerTime, PhotonView photonView);

    public class PhotonView : MonoBehaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> rpcMethods = new Dictionary<(Type, string), MethodInfo[]>();

        [SerializeField]
        private int viewID;
        [SerializeField]
        private int ownerActorNr;
        internal bool instantiated;

        /// <summary>Setting it (re)registers the view under that id for PhotonNetwork.GetPhotonView.</summary>
        public int ViewID
        {
            get => viewID;
            set
            {
                int old = viewID;
                viewID = value;
                PhotonNetwork.RegisterView(this, old);
            }
        }

        /// <summary>Actor number of the owner; 0 for scene and room objects (controlled by the master client).</summary>
        public int OwnerActorNr { get => ownerActorNr; set => ownerActorNr = value; }
        public Photon.Realtime.Player Owner => PhotonNetwork.FindPlayer(ownerActorNr);
        public Photon.Realtime.Player Controller => Owner ?? PhotonNetwork.MasterClient;
        public bool IsMine => Owner != null ? Owner.IsLocal : PhotonNetwork.IsMasterClient;

        /// <summary>Scene views get the lowest free id (1..999) when they first wake, unless one is set and free.</summary>
        private void Awake()
        {
            PhotonView registered = PhotonNetwork.GetPhotonView(viewID);
            if (viewID == 0 || (registered != null && !ReferenceEquals(registered, this))) ViewID = PhotonNetwork.AllocateViewId(0);
            else PhotonNetwork.RegisterView(this, 0);
        }

        private void OnDestroy() => PhotonNetwork.UnregisterView(this);

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            PhotonNetwork.SendRpc(this, methodName, target, null, parameters);
        }

        /// <summary>Sent to the listed players; runs here too when the target includes the local client or the
        /// local player is listed.</summary>
        public void RPC(string methodName, RpcTarget target, Photon.Realtime.Player[] targetPlayers, params object[] parameters)
        {
            PhotonNetwork.SendRpc(this, methodName, target, targetPlayers ?? new Photon.Realtime.Player[0], parameters);
        }

        /// <summary>On every component of this GameObject, calls the [PunRPC] method of that name (private ones too)
        /// whose parameters fit the arguments; a trailing PhotonMessageInfo parameter is supplied.</summary>
        internal void ExecuteRpc(string methodName, object[] args, Photon.Realtime.Player sender)
        {
            bool found = false;
            PhotonMessageInfo info = new PhotonMessageInfo(sender, Time.time, this);
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo method in RpcMethods(behaviour.GetType(), methodName))
                {
                    object[] callArgs = Bind(method, args, info);
                    if (callArgs == null) continue;
                    found = true;
                    try
                    {
                        method.Invoke(method.IsStatic ? null : behaviour, callArgs);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    break;
                }
            }
            if (!found) Debug.LogError("PhotonView " + viewID + " on '" + name + "' has no [PunRPC] " + methodName + " taking " + args.Length + " argument(s).");
        }

        private static MethodInfo[] RpcMethods(Type type, string methodName)
        {
            if (rpcMethods.TryGetValue((type, methodName), out MethodInfo[] list)) return list;
            List<MethodInfo> found = new List<MethodInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Walking up finds private methods of base classes; an override hides the method it overrides.
                found.AddRange(t.GetMethods(flags).Where(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true)
                    && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition())));
            }
            return rpcMethods[(type, methodName)] = found.ToArray();
        }

        private static object[] Bind(MethodInfo method, object[] args, PhotonMessageInfo info)
        {
            ParameterInfo[] ps = method.GetParameters();
            bool wantsInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
            int count = wantsInfo ? ps.Length - 1 : ps.Length;
            if (args.Length > count) return null;
            object[] call = new object[ps.Length];
            for (int i = 0; i < count; i++)
            {
                Type type = ps[i].ParameterType;
                if (i >= args.Length && !ps[i].HasDefaultValue) return null;
                if (i < args.Length && (args[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i]))) return null;
                call[i] = i < args.Length ? args[i] : ps[i].DefaultValue;
            }
            if (wantsInfo) call[count] = info;
            return call;
        }
    }

    /// <summary>Base class that receives the network callbacks while enabled.</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnected() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Photon.Realtime.Player newPlayer) { }
    }
}
