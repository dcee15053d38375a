/*
 * Logs into PlayFab with a Steam session ticket, then runs the "HandleLogin" cloud function with
 * the Photon app version and passes its JSON result to the caller. LoginWithSteam gets a hex
 * ticket from GetSteamAuthTicket and sends it. On success, OnLoginSuccesful marks the session
 * logged in and calls RunFunction, which delivers the result to the callback kept in a static
 * field. On failure the login retries itself until the shared attempt counter passes its limit.
 * SendPlaystreamEvent writes player events, but only once logged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using PlayFab;
using PlayFab.CloudScriptModels;
using PlayFab.ClientModels;
using PlayFab.Json;
using Steamworks;
using UnityEngine;

namespace Landfall.Playfab
{
    public static class PlayfabHandler
    {
        public static readonly string CORRECT_BUILD_KEY = "correctBuild";
        /// <summary>
        /// Holds the last issued ticket handle so the next request can cancel it before a new one
        /// is issued.
        /// </summary>
        static HAuthTicket m_SteamAuthTicket;

        static string GetSteamAuthTicket()
        {
            // The ticket is written into a 1024-byte buffer and then cut to the size Steam
            // reports.
            byte[] authTicket = new byte[1024];

            if (m_SteamAuthTicket != null)
            {
                SteamUser.CancelAuthTicket(m_SteamAuthTicket);
            }

            m_SteamAuthTicket = SteamUser.GetAuthSessionTicket(authTicket, authTicket.Length, out uint size);

            Array.Resize(ref authTicket, (int)size);

            var hex = new System.Text.StringBuilder();
            // Each byte becomes two lowercase hex characters, so a 240-byte ticket yields a
            // 480-character string.
            foreach (byte b in authTicket)
            {
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString();
        }

        private static bool loggedIn = false;
        private static readonly int MAX_LOGIN_ATTEMPTS = 10;
        /// <summary>
        /// Counts login requests across all calls, retries included.
        /// </summary>
        private static int LOGIN_ATTEMPTS = 0;
        /// <summary>
        /// Kept statically because OnLoginSuccesful only receives a LoginResult. Each fresh login
        /// call overwrites it.
        /// </summary>
        private static Action<JsonObject> onLoginSuccesfulAction;

        public static void LoginWithSteam(Action<JsonObject> onLoginSuccesful = null)
        {
            // Once logged in, the Steam login is skipped and only HandleLogin is rerun. Its result
            // goes to this call's callback, which is not stored.
            if (loggedIn)
            {
                // Run the network status check even if we are logged in.
                RunFunction("HandleLogin", new Dictionary<string, object>
                {
                    {"appVersion", PhotonNetwork.AppVersion},
                },
                    (jsonObject) =>
                    {
                        onLoginSuccesful?.Invoke(jsonObject);
                    });

                return;
            }

            onLoginSuccesfulAction = onLoginSuccesful;

            Debug.Log($"Logging in to playfab with steam... attempt: {LOGIN_ATTEMPTS}");

            string authTicket = GetSteamAuthTicket();

            // The check uses ">" before incrementing, so the counter passes 0 through 10 and 11
            // requests go out; the call that finds 11 stops.
            if (LOGIN_ATTEMPTS > MAX_LOGIN_ATTEMPTS)
            {
                Debug.LogError("Failed to login to playfab");
                return;
            }

            LOGIN_ATTEMPTS++;

            // CreateAccount makes PlayFab create an account for a Steam user it has not seen
            // before.
            PlayFabClientAPI.LoginWithSteam(new LoginWithSteamRequest()
                {
                    SteamTicket = authTicket,
                    CreateAccount = true,
                }, OnLoginSuccesful, error =>
                {
                    OnLoginFailture(error);
                    // Retries straight away with the same callback. The recursion ends through the
                    // attempt limit above.
                    LoginWithSteam(onLoginSuccesful);
                }
            );
        }

        static void OnLoginSuccesful(LoginResult result)
        {
            // Set before HandleLogin returns, so playstream events are sent even if that cloud
            // call fails.
            loggedIn = true;
            RunFunction("HandleLogin", new Dictionary<string, object>
            {
                {"appVersion", PhotonNetwork.AppVersion},
            },
                (jsonObject) =>
                {
                    Debug.Log($"Successfully logged into playfab: {result.PlayFabId}");
                    // Runs only if the cloud call succeeds, because RunFunction's error handler
                    // never calls onComplete.
                    onLoginSuccesfulAction?.Invoke(jsonObject);
                });
        }

        static void OnLoginFailture(PlayFabError error)
        {
            Debug.Log(error.GenerateErrorReport() ?? "");
        }

        /// <summary>
        /// Executes a cloud function using the static settings properties
        /// </summary>
        /// <param name="functionName">The function name to executre</param>
        /// <param name="arguments">The arguments for the CF, must match up with what takes CF, I have no cocnept of dynamic data in c#</param>
        /// <param name="onComplete">What to do with the result of the cloud function. Result is of type JsonObject, but keys are case sensetive</param>
        public static void RunFunction(string functionName, Dictionary<string, object> arguments,
            Action<JsonObject> onComplete = null)
        {
            // The caller is identified by the entity stored in PlayFabSettings.staticPlayer.
            PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
            {
                Entity = new EntityKey()
                {
                    Id = PlayFabSettings.staticPlayer.EntityId,
                    Type = PlayFabSettings.staticPlayer.EntityType,
                },
                FunctionName = functionName,
                FunctionParameter = arguments,
                GeneratePlayStreamEvent = true,
            }, (result) =>
            {
                Debug.Log($"Executed cloud Function: {functionName}, result: {result.ToJson()}");
                // The result is cast with "as", so a result that is not a JsonObject reaches the
                // callback as null.
                onComplete?.Invoke(result.FunctionResult as JsonObject);
            }, (error) => { Debug.LogError($"Failed to execute cloud function: {error.GenerateErrorReport()}"); });
        }

        public static void SendPlaystreamEvent(string eventName,
            Dictionary<string, string> tags = null)
        {
            // Events sent before login are dropped silently.
            if (!loggedIn) return;
            
            var request = new WriteClientPlayerEventRequest();
            string playerPrefix = CrunchName(SteamFriends.GetPersonaName());
            // Prefixes the event with the crunched Steam persona name, so "Sir Lance" and "Died"
            // give "SirLance_Died".
            request.EventName = $"{playerPrefix}_{eventName}";
            request.CustomTags = new Dictionary<string, string>()
            {
                [nameof(PhotonNetwork.AppVersion)] = PhotonNetwork.AppVersion ?? "",
            };
            if (tags != null)
            {
                foreach (KeyValuePair<string, string> tag in tags)
                {
                    // Dictionary.Add throws ArgumentException if a caller's tag is named
                    // "AppVersion", since that key is already present.
                    request.CustomTags.Add(tag.Key, tag.Value);
                }
            }


            PlayFabClientAPI.WritePlayerEvent(request,
                response => { Debug.Log($"Sent playstream event"); },
                error => Debug.LogError(
                    $"Failed to send playstream event: {Environment.NewLine} {error.GenerateErrorReport()}"));
        }

        /// <summary>
        /// Removes whitespace and Unicode symbol characters but keeps punctuation, so "Sir Lance+"
        /// becomes "SirLance" and "a_b.c" stays as it is.
        /// </summary>
        public static string CrunchName(string dataPlayerName)
        {
            return new string(dataPlayerName.ToCharArray()
                .Where(c => !Char.IsWhiteSpace(c) && !Char.IsSymbol(c)).ToArray());
        }
    }
}
