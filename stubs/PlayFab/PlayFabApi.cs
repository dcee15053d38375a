// Stand-in for the backend service's client SDK (PlayFab): Steam login, cloud functions and player events,
// answered by an in-process backend on the next frame as network answers would be.
using System;
using System.Collections.Generic;
using System.Text;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using PlayFab.Json;

namespace PlayFab
{
    /// <summary>
    /// Unknown is the zero value here, unlike the SDK, where Success is zero, so a default code
    /// reads as Unknown.
    /// </summary>
    public enum PlayFabErrorCode
    {
        Unknown,
        Success,
        InvalidSteamTicket,
        AccountNotFound,
        NotAuthenticated,
        NotAuthorized,
        CloudScriptNotFound,
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;

        internal PlayFabError(string endpoint, PlayFabErrorCode error, string message)
        {
            ApiEndpoint = endpoint;
            Error = error;
            ErrorMessage = message;
        }

        public string GenerateErrorReport()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ApiEndpoint).Append(": ").Append(ErrorMessage);
            if (ErrorDetails != null)
            {
                foreach (KeyValuePair<string, List<string>> detail in ErrorDetails)
                {
                    sb.Append('\n').Append(detail.Key).Append(": ").Append(string.Join(", ", detail.Value));
                }
            }
            return sb.ToString();
        }
    }

    public class PlayFabAuthenticationContext
    {
        public string PlayFabId;
        public string ClientSessionTicket;
        public string EntityId;
        public string EntityType;

        public bool IsClientLoggedIn()
        {
            return !string.IsNullOrEmpty(ClientSessionTicket);
        }

        public bool IsEntityLoggedIn()
        {
            return !string.IsNullOrEmpty(EntityId);
        }

        public void ForgetAllCredentials()
        {
            PlayFabId = ClientSessionTicket = EntityId = EntityType = null;
        }
    }

    public static class PlayFabSettings
    {
        public static readonly PlayFabAuthenticationContext staticPlayer = new PlayFabAuthenticationContext();
    }

    public static class PlayFabClientAPI
    {
        /// <summary>A non-empty ticket logs in (the player id is a hash of it); an empty one fails.</summary>
        public static void LoginWithSteam(LoginWithSteamRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            const string endpoint = "/Client/LoginWithSteam";
            if (string.IsNullOrEmpty(request.SteamTicket))
            {
                PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.InvalidSteamTicket,
                    "Steam API AuthenticateUserTicket error response: invalid or empty ticket"));
                return;
            }
            // The account id is a hash of the ticket, so one ticket always reaches one account;
            // the real service checks the ticket with Steam.
            string playFabId = PlayFabHost.Hash("player:" + request.SteamTicket);
            bool created = PlayFabHost.s_accounts.Add(playFabId);
            if (created && request.CreateAccount != true)
            {
                PlayFabHost.s_accounts.Remove(playFabId);
                PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.AccountNotFound,
                    "User not found"));
                return;
            }
            LoginResult result = new LoginResult
            {
                PlayFabId = playFabId,
                SessionTicket = PlayFabHost.Hash("session:" + Guid.NewGuid()),
            };
            PlayFabHost.Answer(() =>
            {
                PlayFabAuthenticationContext player = PlayFabSettings.staticPlayer;
                player.PlayFabId = result.PlayFabId;
                player.ClientSessionTicket = result.SessionTicket;
                player.EntityId = PlayFabHost.Hash("entity:" + result.PlayFabId);
                player.EntityType = "title_player_account";
                resultCallback?.Invoke(result);
            });
        }

        /// <summary>Recorded in PlayFabHost.Events and logged; needs a logged-in client.</summary>
        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            const string endpoint = "/Client/WritePlayerEvent";
            // A missing login reaches errorCallback on the next frame here; the SDK throws a
            // PlayFabException at once.
            if (!PlayFabSettings.staticPlayer.IsClientLoggedIn())
            {
                PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.NotAuthenticated,
                    "Must be logged in to call this method"));
                return;
            }
            if (string.IsNullOrEmpty(request.EventName))
            {
                PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.Unknown, "EventName is required"));
                return;
            }
            // Kept in PlayFabHost.Events and logged rather than sent anywhere.
            PlayFabHost.Events.Add(request);
            UnityEngine.Debug.Log($"PlayFab event {request.EventName} {JsonText.Write(request.CustomTags)}");
            WriteEventResponse response = new WriteEventResponse();
            PlayFabHost.Answer(() => resultCallback?.Invoke(response));
        }
    }

    public static class PlayFabCloudScriptAPI
    {
        /// <summary>Runs a cloud function of the in-process backend for the logged-in entity ("HandleLogin" only).</summary>
        public static void ExecuteFunction(ExecuteFunctionRequest request, Action<ExecuteFunctionResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            const string endpoint = "/CloudScript/ExecuteFunction";
            PlayFabAuthenticationContext player = PlayFabSettings.staticPlayer;
            // As in WritePlayerEvent, the SDK throws here instead of calling errorCallback.
            if (!player.IsEntityLoggedIn())
            {
                PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.NotAuthenticated,
                    "Must be logged in to call this method"));
                return;
            }
            if (request.Entity != null && request.Entity.Id != player.EntityId)
            {
                PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.NotAuthorized,
                    "The entity is not the logged-in player"));
                return;
            }
            object functionResult;
            // Only HandleLogin exists, computed in process: correctBuild is true just when
            // appVersion is a string equal to PlayFabHost.CurrentBuild.
            switch (request.FunctionName)
            {
                case "HandleLogin":
                    string sent = request.FunctionParameter is IDictionary<string, object> args
                        && args.TryGetValue("appVersion", out object v) ? v as string : null;
                    functionResult = new JsonObject { ["correctBuild"] = sent != null && sent == PlayFabHost.CurrentBuild };
                    break;
                default:
                    PlayFabHost.Answer(errorCallback, new PlayFabError(endpoint, PlayFabErrorCode.CloudScriptNotFound,
                        $"Cloud function {request.FunctionName} not found"));
                    return;
            }
            ExecuteFunctionResult result = new ExecuteFunctionResult
            {
                FunctionName = request.FunctionName,
                FunctionResult = functionResult,
            };
            PlayFabHost.Answer(() => resultCallback?.Invoke(result));
        }
    }
}
