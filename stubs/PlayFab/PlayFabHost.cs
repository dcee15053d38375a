// Host side of the backend-service stand-in (not part of the SDK's surface): the backend's current build,
// the recorded player events, and the hidden object that delivers answers on the next frame.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabHost
    {
        static readonly List<Action> s_pending = new List<Action>();
        static string s_currentBuild;
        static PlayFabPump s_pump;
        internal static readonly HashSet<string> s_accounts = new HashSet<string>();

        /// <summary>Player events written, in order.</summary>
        public static readonly List<WriteClientPlayerEventRequest> Events = new List<WriteClientPlayerEventRequest>();

        /// <summary>The build the backend holds as current: set here, else env GAME_BACKEND_BUILD, else Application.version.</summary>
        public static string CurrentBuild
        {
            get
            {
                if (s_currentBuild != null)
                {
                    return s_currentBuild;
                }
                string env = Environment.GetEnvironmentVariable("GAME_BACKEND_BUILD");
                return string.IsNullOrEmpty(env) ? Application.version : env;
            }
            set => s_currentBuild = value;
        }

        /// <summary>Runs the answers queued before this call (the pump does this once a frame).</summary>
        public static void DeliverPending()
        {
            Action[] batch = s_pending.ToArray();
            s_pending.Clear();
            foreach (Action answer in batch)
            {
                answer();
            }
        }

        /// <summary>Forgets events, the build override and pending answers; with logOut also the session and
        /// accounts (the game keeps its own logged-in flag in statics, so by default the session stays).</summary>
        public static void Reset(bool logOut = false)
        {
            s_pending.Clear();
            Events.Clear();
            s_currentBuild = null;
            if (logOut)
            {
                s_accounts.Clear();
                PlayFabSettings.staticPlayer.ForgetAllCredentials();
            }
        }

        internal static void Answer(Action answer)
        {
            s_pending.Add(answer);
            if (s_pump == null)
            {
                GameObject go = new GameObject("PlayFabPump");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_pump = go.AddComponent<PlayFabPump>();
            }
        }

        internal static void Answer(Action<PlayFabError> errorCallback, PlayFabError error)
        {
            Answer(() => errorCallback?.Invoke(error));
        }

        internal static string Hash(string text)
        {
            byte[] digest = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(digest, 0, 8);
        }
    }

    internal class PlayFabPump : MonoBehaviour
    {
        void Update()
        {
            PlayFabHost.DeliverPending();
        }
    }
}
