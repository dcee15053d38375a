// Stand-in for the store platform's C# wrapper (Steamworks): SteamAPI start-up and the callback queue that
// Callback<T> and CallResult<T> listeners receive from, one batch per RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        struct Pending
        {
            public object data;
            public ulong call;
            public bool broadcast;
        }

        static readonly List<Pending> s_queue = new List<Pending>();
        static readonly Dictionary<Type, List<Action<object>>> s_listeners = new Dictionary<Type, List<Action<object>>>();
        static readonly Dictionary<ulong, Action<object, bool>> s_callResults = new Dictionary<ulong, Action<object, bool>>();
        static ulong s_nextCall = 1;

        public static bool IsInitialized { get; private set; }

        public static bool Init()
        {
            IsInitialized = SteamHost.ClientRunning;
            return IsInitialized;
        }

        public static void Shutdown()
        {
            // Only clears the flag in this stub. Listeners, pending call results, queued callbacks
            // and lobbies all stay, whereas the real Shutdown releases the platform API.
            IsInitialized = false;
        }

        /// <summary>Delivers everything queued before this call; what the handlers queue waits for the next one.</summary>
        public static void RunCallbacks()
        {
            Pending[] batch = s_queue.ToArray();
            s_queue.Clear();
            foreach (Pending p in batch)
            {
                if (p.call != 0 && s_callResults.Remove(p.call, out Action<object, bool> result))
                {
                    // The I/O failure flag is always false in this stub, while the real client can
                    // use it to report a failed call.
                    result(p.data, false);
                }
                if (p.broadcast && s_listeners.TryGetValue(p.data.GetType(), out List<Action<object>> list))
                {
                    foreach (Action<object> listener in list.ToArray())
                    {
                        listener(p.data);
                    }
                }
            }
        }

        internal static SteamAPICall_t NewCall()
        {
            return new SteamAPICall_t(s_nextCall++);
        }

        /// <summary>Queues a payload for the next RunCallbacks: to the CallResult set on call, and/or to every Callback of its type.</summary>
        internal static void Post(object data, SteamAPICall_t call, bool broadcast)
        {
            s_queue.Add(new Pending { data = data, call = call.m_SteamAPICall, broadcast = broadcast });
            SteamManager.EnsurePump();
        }

        internal static void Post(object data)
        {
            Post(data, SteamAPICall_t.Invalid, true);
        }

        internal static void Listen(Type type, Action<object> listener, bool on)
        {
            if (!s_listeners.TryGetValue(type, out List<Action<object>> list))
            {
                s_listeners[type] = list = new List<Action<object>>();
            }
            list.Remove(listener);
            if (on)
            {
                list.Add(listener);
            }
        }

        internal static void SetCallResult(ulong call, Action<object, bool> handler)
        {
            if (handler == null)
            {
                s_callResults.Remove(call);
            }
            else
            {
                s_callResults[call] = handler;
            }
        }

        internal static void ClearQueue()
        {
            s_queue.Clear();
            s_callResults.Clear();
        }
    }

    /// <summary>A listener for every payload of type T.</summary>
    public sealed class Callback<T> : IDisposable where T : struct
    {
        public delegate void DispatchDelegate(T param);

        readonly Action<object> m_listener;
        DispatchDelegate m_func;

        public Callback(DispatchDelegate func)
        {
            m_func = func;
            m_listener = data => m_func?.Invoke((T)data);
            Register(func);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Register(DispatchDelegate func)
        {
            m_func = func;
            SteamAPI.Listen(typeof(T), m_listener, true);
        }

        public void Unregister()
        {
            SteamAPI.Listen(typeof(T), m_listener, false);
        }

        public void Dispose()
        {
            Unregister();
        }
    }

    /// <summary>Receives the one answer to an asynchronous call once Set with that call's handle.</summary>
    public sealed class CallResult<T> : IDisposable where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate m_func;
        SteamAPICall_t m_call = SteamAPICall_t.Invalid;

        public CallResult(APIDispatchDelegate func = null)
        {
            m_func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                m_func = func;
            }
            Cancel();
            m_call = hAPICall;
            if (hAPICall == SteamAPICall_t.Invalid)
            {
                return;
            }
            // The real wrapper throws when Set finds no handler at all. Here a CallResult without
            // one takes the answer silently and drops it.
            SteamAPI.SetCallResult(hAPICall.m_SteamAPICall, (data, ioFailure) =>
            {
                m_call = SteamAPICall_t.Invalid;
                m_func?.Invoke((T)data, ioFailure);
            });
        }

        public bool IsActive()
        {
            return m_call != SteamAPICall_t.Invalid;
        }

        public void Cancel()
        {
            if (IsActive())
            {
                SteamAPI.SetCallResult(m_call.m_SteamAPICall, null);
                m_call = SteamAPICall_t.Invalid;
            }
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
